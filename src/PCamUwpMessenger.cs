using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.AppService;
using Windows.Foundation.Collections;

namespace PCamUWP_Helper
{
    /// <summary>
    /// PCamUWPとのメッセージの送受信をサポートするMessengerクラスです。
    /// </summary>
    class PCamUwpMessenger : IDisposable
    {
        /// <summary>
        /// UWPのAppServiceControllerアプリケーションのApp Service名
        /// </summary>
        private const string PCamUwpAppServiceName = "InProcessAppService";
        /// <summary>
        /// UWPのAppServiceControllerアプリケーションのPackage Family名
        /// </summary>
        private const string PCamUwpPackageFamilyName = "LorvolinCorporation.LorvolinPCCameraUtility_eewqyxmkz9mn0";

        private const string StatusCode_OK = "200";

        private bool _disposed;
        private AppServiceConnection _appServiceConnection;

        public bool CanSendMessage { get; private set; }

        private PCamUwpMessenger()
        {
            _appServiceConnection = new AppServiceConnection()
            {
                AppServiceName = PCamUwpAppServiceName,
                PackageFamilyName = PCamUwpPackageFamilyName,
            };
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls are ignored, so disposing twice is harmless.
            if (_disposed) return;
            if (disposing)
            {
                // The connection is nulled after disposal, so any send after Dispose fails on a
                // null reference.
                if (_appServiceConnection != null)
                {
                    _appServiceConnection.Dispose();
                    _appServiceConnection = null;
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <returns>PCamUwpMessenger クラスのインスタンス。</returns>
        public static async Task<PCamUwpMessenger> CreateAsync()
        {
            // The constructor only configures the connection; callers must go through this factory
            // so the connection is opened before use.
            var instance = new PCamUwpMessenger();
            await instance.OpenAsync();
            return instance;
        }

        /// <summary>
        /// PCamUWPと接続を開始します。
        /// </summary>
        /// <returns></returns>
        private async Task OpenAsync()
        {
            var status = await _appServiceConnection.OpenAsync();

            // A failed open does not throw; callers must check this flag before sending.
            CanSendMessage = (status == AppServiceConnectionStatus.Success);
        }

        /// <summary>
        /// PCamUWP側にメッセージを送信します。レスポンスの検証も行います。
        /// </summary>
        /// <param name="message">送信するメッセージ。</param>
        /// <returns>ステータスコードが200の場合は true を、それ以外の場合は false を返します。</returns>
        public async Task<bool> SendMessageAsync(ValueSet message)
        {
            var response = await _appServiceConnection.SendMessageAsync(message);
            // A failed send may bring no message, and a reply may lack the StatusCode entry; both
            // leave the status code null, as does a present non-string value.
            var statusCode = response.Message != null && response.Message.TryGetValue("StatusCode", out var value) ? value as string : null;

            // ステータスコード取得前に処理に失敗している場合（AppServiceConnection.SendMessageAsyncでタイムアウトなど）、ステータスコードが取得できていません。
            // 通信ステータスと、ステータスコードの値で、正常に動作しているかを返します。
            return (response.Status == AppServiceResponseStatus.Success && statusCode == StatusCode_OK);
        }
    }
}
