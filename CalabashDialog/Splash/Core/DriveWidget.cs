using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalriVia;

namespace Calabash.Dialog
{
    /// <summary>
    /// 总进度（百分比）
    /// </summary>
    public delegate void ProgressChangedHandler(object sender, int percent);

    /// <summary>
    /// 任务进度的增量，以该任务的权重为单位
    /// </summary>
    public delegate void SubProgressChangedHandler(double increment);
}

namespace Calabash.Dialog.Splash.Core
{
    /// <summary>
    /// 按顺序在后台线程运行带权重的任务，把各任务报告的增量折算成总进度的百分比，
    /// 每满 ProgressUnit 报告一次，最后一个任务返回后报告 100；任务抛出异常时就此结束，不报告 100
    /// </summary>
    public class DriveWidget
    {
        private readonly List<Tuple<Action<object, SubProgressChangedHandler, int>, int>> tasks = new List<Tuple<Action<object, SubProgressChangedHandler, int>, int>>();

        public int ProgressUnit { get; set; }

        public event ProgressChangedHandler OnProgressChanged;

        public void Add(Action<object, SubProgressChangedHandler, int> task, int weight)
        {
            this.tasks.Add(Tuple.Create(task, weight));
        }

        public void Start()
        {
            var run = this.tasks.ToList();
            this.tasks.Clear();
            int total = run.Sum(t => t.Item2);
            Thread thread = new Thread(() =>
            {
                double done = 0;
                int reported = 0;
                SubProgressChangedHandler onIncrement = increment =>
                {
                    done += increment;
                    int percent = (int)(100 * done / total);
                    int step = this.ProgressUnit > 0 ? percent - percent % this.ProgressUnit : percent;
                    if (step > reported && step < 100)
                    {
                        reported = step;
                        this.OnProgressChanged?.Invoke(this, step);
                    }
                };
                try
                {
                    foreach (var task in run)
                    {
                        task.Item1(this, onIncrement, task.Item2);
                    }
                }
                catch (Exception ex)
                {
                    ConsoleBLL.LogError(ex);
                    return;
                }
                this.OnProgressChanged?.Invoke(this, 100);
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
