// Stand-in for the Windows Runtime types that src/ calls. The Windows Runtime does not run here,
// so the receiving UWP app is replaced by a plain one that opens at once, writes every message it
// is sent to standard output and answers it with StatusCode 200.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation.Collections;

namespace Windows.Foundation.Collections
{
    /// <summary>
    /// A string-to-object dictionary; its indexer throws on a missing key.
    /// </summary>
    public sealed class ValueSet : Dictionary<string, object>
    {
    }
}

namespace Windows.ApplicationModel.AppService
{
    public enum AppServiceConnectionStatus
    {
        Success,
    }

    public enum AppServiceResponseStatus
    {
        Success,
    }

    public sealed class AppServiceResponse
    {
        public AppServiceResponseStatus Status { get; set; }
        public ValueSet Message { get; set; }
    }

    public sealed class AppServiceConnection : IDisposable
    {
        public string AppServiceName { get; set; }
        public string PackageFamilyName { get; set; }

        public Task<AppServiceConnectionStatus> OpenAsync() => Task.FromResult(AppServiceConnectionStatus.Success);

        public Task<AppServiceResponse> SendMessageAsync(ValueSet message)
        {
            Console.WriteLine($"{PackageFamilyName} {AppServiceName}");
            foreach (var pair in message)
            {
                Console.WriteLine($"{pair.Key}: {pair.Value}");
            }

            return Task.FromResult(new AppServiceResponse
            {
                Status = AppServiceResponseStatus.Success,
                Message = new ValueSet { { "StatusCode", "200" } },
            });
        }

        public void Dispose()
        {
        }
    }
}
