/*
 * Runs the given callback once on a background thread through a BackgroundWorker, and returns to
 * the caller without waiting for it.
 */
using System.ComponentModel;

namespace GalriVia.Async
{
    public class AsyncTask
    {        
        public static void StartAsyncByBackgroundWorker(AsyncHandler callback)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
                {
                    callback();
                };
            worker.RunWorkerAsync();
        }
    }
}
