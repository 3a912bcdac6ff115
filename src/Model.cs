/*
 * Models a schedule of tasks, each tying product IDs to a start day, finish day and mode, and
 * answers whether a product is hidden, visible or in progress on a given day. ReloadCache indexes
 * tasks by product ID, and GetProductStatus reads only that index, so it must be rebuilt after
 * Tasks changes.
 */
using System;
using System.Collections.Generic;

// A model of a complete project for the planning simulation.
[Serializable]
public class AppSchedule
{
    public AppSchedule()
    {

    }

    /// <summary>
    /// Rebuilds the index from scratch. A task listing a product twice is added to that product's
    /// list twice, which does not change GetProductStatus.
    /// </summary>
    public void ReloadCache()
    {
        _cache = new Dictionary<int, List<AppTask>>();
        foreach (AppTask task in Tasks)
        {
            foreach(int productID in task.RelatedProducts)
            {
                if (!_cache.ContainsKey(productID))
                {
                    _cache.Add(productID, new List<AppTask>());
                }

                _cache[productID].Add(task);
            }
        }
    }

    /// <summary>
    /// A product with no task is Visible. Otherwise each task maps the day to a status by its mode,
    /// and the highest in enum order wins. Default gives Hidden before Start, InProgress through
    /// Finish, and Visible after. For a task from day 3 to day 5, day 2 is Hidden, day 4 InProgress
    /// and day 6 Visible. Destroy reverses the two ends, Temporary shows only inside the window,
    /// and other modes stay Hidden.
    /// </summary>
    public SimulationStatus GetProductStatus(int productID, DateTime date)
    {
        if (!_cache.ContainsKey(productID))
        {
            return SimulationStatus.Visible;
        }

        SimulationStatus result = SimulationStatus.Hidden;

        foreach(AppTask task in _cache[productID])
        {
            SimulationStatus taskResult = SimulationStatus.Hidden;
            if (task.Mode == AppTaskMode.Default)
            {
                if (date > task.Finish.Date)
                {
                    taskResult = SimulationStatus.Visible;
                }
                else if (date >= task.Start.Date)
                {
                    taskResult = SimulationStatus.InProgress;
                }
            }
            else if (task.Mode == AppTaskMode.Destroy)
            {
                taskResult = SimulationStatus.Visible;
                if (date > task.Finish.Date)
                {
                    taskResult = SimulationStatus.Hidden;
                }
                else if (date >= task.Start.Date)
                {
                    taskResult = SimulationStatus.InProgress;
                }
            }
            else if (task.Mode == AppTaskMode.Temporary)
            {
                taskResult = SimulationStatus.InProgress;
                if (date > task.Finish.Date)
                {
                    taskResult = SimulationStatus.Hidden;
                }
                else if (date < task.Start.Date)
                {
                    taskResult = SimulationStatus.Hidden;
                }
            }

            if (taskResult == SimulationStatus.InProgress)
            {
                // A 'in progress' is the maximum hierarchy. No need of evaluate the other tasks
                return taskResult;
            }

            // Relies on the numeric order of SimulationStatus values to rank Visible against
            // Hidden.
            if (taskResult > result)
            {
                result = taskResult;
            }
        }

        return result;
    }

    public DateTime GetFirstDate()
    {
        // With no tasks, today's date stands in, so the range collapses to one day.
        if (Tasks.Count == 0)
        {
            return DateTime.Now.Date;
        }

        DateTime result = Tasks[0].Start.Date;

        foreach (AppTask task in Tasks)
        {
            if (task.Start.Date < result)
            {
                result = task.Start.Date;
            }
        }

        return result;
    }

    public DateTime GetLastDate()
    {
        if (Tasks.Count == 0)
        {
            return DateTime.Now.Date;
        }

        DateTime result = Tasks[0].Finish.Date;

        foreach (AppTask task in Tasks)
        {
            if (task.Finish.Date > result)
            {
                result = task.Finish.Date;
            }
        }

        return result;
    }

    /// <summary>
    /// Inclusive on both ends: a task from day 3 to day 5 is active on days 3, 4 and 5 when date
    /// has no time of day.
    /// </summary>
    public List<AppTask> GetActiveTasks(DateTime date)
    {
        List<AppTask> result = new List<AppTask>();

        foreach (AppTask task in Tasks)
        {
            if (date >= task.Start.Date && date <= task.Finish.Date)
            {
                result.Add(task);
            }
        }

        return result;
    }

    public List<AppTask> Tasks { set; get; } = new List<AppTask>();

    /// <summary>
    /// Excluded from serialization and rebuilt only by ReloadCache.
    /// </summary>
    [NonSerialized] private Dictionary<int, List<AppTask>> _cache = new Dictionary<int, List<AppTask>>();
}

// A task is a group of elements, that should be created or removed together.
[Serializable]
public class AppTask
{
    public AppTask()
    {

    }

    public string ID { set; get; }

    public string Name { set; get; }

    public List<int> RelatedProducts { set; get; } = new List<int>();

    public DateTime Start { set; get; }

    public DateTime Finish { set; get; }

    public AppTaskMode Mode { set; get; }
}
