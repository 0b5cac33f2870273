using System;

namespace PCamUWP_Helper
{
    class Program
    {
        static void Main(string[] args)
        {
            // Every failure is swallowed, so the process ends silently whatever goes wrong.
            try
            {
                var processor = ProcessorFactory.Create(args);
                if (processor != null)
                {
                    // Execute returns a Task, which is disposable; waiting blocks until the
                    // message has been sent or has failed.
                    using (var task = processor.Execute())
                    {
                        task.Wait();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
