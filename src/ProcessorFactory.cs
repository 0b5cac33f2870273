using System;

namespace PCamUWP_Helper
{
    /// <summary>
    /// コマンドライン引数からProcessorを生成するファクトリークラスです。
    /// </summary>
    static class ProcessorFactory
    {
        /// <summary>
        /// Processorを生成します。
        /// </summary>
        /// <param name="args">コマンドライン引数。</param>
        /// <returns>生成したProcessorのインスタンス。</returns>
        public static IProcessor Create(string[] args)
        {
            // The switch must match "/m" exactly, with the same case and no extra characters.
            var index = Array.IndexOf(args, "/m");
            
            // /mのパラメーターを持たない場合は処理を行いません。
            if (index == -1) return null;

            IProcessor processor = null;
            try
            {
                // When "/m" is the last argument, index + 1 is out of range and the catch returns
                // null; any mode other than "rep" also gives null.
                if (args[index + 1] == "rep")
                {
                    processor = new ReadExternalParameterProcessor();
                }
            }
            catch
            {
                // 直前の処理で既にnullにしているので何もしない。
            }

            return processor;
        }
    }
}
