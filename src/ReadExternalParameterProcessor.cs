using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Windows.Foundation.Collections;

namespace PCamUWP_Helper
{
    /// <summary>
    /// 外部パラメータファイルの読み取り処理を行う Processor です。
    /// </summary>
    class ReadExternalParameterProcessor : IProcessor
    {
        private static readonly string ExternalParameterFilePath = @"%ProgramData%\Panasonic\PCamUWP\default.xml";

        public async Task Execute()
        {
            var programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // Only the literal "%ProgramData%" token is replaced, so the path is always under the
            // machine-wide data folder.
            var path = ExternalParameterFilePath.Replace(@"%ProgramData%", programData);
            var externalParameter = "";
            var isSuccessed = false;

            try
            {
                // A missing file is not an error here: it leaves the text empty and the success
                // flag false.
                if (File.Exists(path))
                {
                    using (var sr = new StreamReader(path, Encoding.UTF8))
                    {
                        externalParameter = sr.ReadToEnd();
                    }
                    // Set only after the whole file is read, so a read failure sends an empty
                    // string with false.
                    isSuccessed = true;
                }
            }
            catch
            {
                // 何もしない
            }

            // 外部パラメータファイルの情報をPCamUWPに送信する。
            using (var messenger = await PCamUwpMessenger.CreateAsync())
            {
                if (messenger.CanSendMessage)
                {
                    // The flag is sent as bool.ToString(), that is "True" or "False", and the
                    // receiver has to parse that text.
                    var valueSet = new ValueSet
                    {
                        { "IsSuccessed", isSuccessed.ToString() },
                        { "ExternalParameters" , externalParameter }
                    };
                    // The result is ignored, so a rejected message is not retried.
                    await messenger.SendMessageAsync(valueSet);
                }
            }
        }
    }
}
