using System.Threading.Tasks;

namespace PCamUWP_Helper
{
    /// <summary>
    /// メイン処理を行うProcessorのインターフェースです。
    /// </summary>
    interface IProcessor
    {
        /// <summary>
        /// Implementations do all their work in the returned task, which the caller waits on
        /// synchronously.
        /// </summary>
        Task Execute();
    }
}
