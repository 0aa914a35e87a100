/*
 * Runs per-frame tasks. Each Task gets Begin once, then Update on every TaskMgr.Update call while
 * it returns true, then End once after it returns false. TaskMgr holds newly added tasks in a
 * separate list and begins them only after the current pass, so a task's first Update comes on the
 * following call. TaskSequence chains tasks one after another in a single slot, while TaskDelay
 * and TaskHandler provide a timed wait and a one-shot callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Core;

namespace Framework.Manager.Task
{
    public class Task
    {
        public virtual void Begin()
        {
        }

        /// <summary>
        /// Returning false means finished, so the base version ends a task on its first update.
        /// </summary>
        public virtual bool Update()
        {
            return false;
        }

        public virtual void End()
        {
        }
    }

    /// <summary> ones handler </summary>
    public class TaskHandler : Task
    {
        EventHandlerParam_Empty handler;
        public TaskHandler(EventHandlerParam_Empty handler)
        {
            this.handler = handler;
        }

        /// <summary>
        /// The handler runs at Begin, and the inherited Update finishes the task on its first call.
        /// </summary>
        public override void Begin()
        {
            handler();
        }
    }

    /// <summary> delay task </summary>
    public class TaskDelay : Task
    {
        EventHandlerParam_Empty handler;
        float delaytime;

        /// <summary>
        /// handler에 넘어온 함수가 있으면 return false시 handler 함수 실행 
        /// </summary>
        /// <param name="delaytime">Delay Time</param>
        /// <param name="handler">Task Handler</param>
        public TaskDelay(float delaytime, EventHandlerParam_Empty handler = null)
        {
            this.delaytime = delaytime;
            this.handler = handler;
        }

        public override void Begin()
        {
        }

        /// <summary>
        /// Example: with delaytime 0.5 and a deltaTime of 0.2 each frame, the value goes 0.3, 0.1,
        /// -0.1; the third call runs the handler and returns false.
        /// </summary>
        public override bool Update()
        {
            delaytime -= Time.deltaTime;
            // The test is strict, so a value of exactly 0 waits one more frame.
            if (delaytime < 0)
            {
                if (handler != null)
                {
                    handler();
                }

                return false;
            }

            return true;
        }
    }

    /// <summary> Task Sequence </summary>
    public class TaskSequence : Task
    {
        Task current = null;
        internal readonly List<Task> tasks = new List<Task>();

        /// <summary>
        /// Returns the same sequence so calls can be chained; tasks run in insertion order.
        /// </summary>
        internal static TaskSequence AddTask(TaskSequence seq, Task task)
        {
            seq.tasks.Add(task);
            return seq;
        }

        public override void Begin()
        {
            DoNext();
        }

        /// <summary>
        /// When the current task finishes, the next one begins in the same call but gets its first
        /// Update on the following call. Returns false once no task remains, including for a
        /// sequence that was empty at Begin.
        /// </summary>
        public override bool Update()
        {
            if (current != null)
            {
                if (!current.Update())
                {
                    current.End();
                    DoNext();

                    if (current == null)
                        return false;
                }

                return true;
            }

            return false;
        }

        void DoNext()
        {
            // Each task is removed as it starts, so a sequence runs through its list only once.
            current = null;
            if (tasks.Count > 0)
            {
                current = tasks[0];
                tasks.RemoveAt(0);
                current.Begin();
            }
        }
    }

    public class TaskMgr : TSingleton<TaskMgr>
    {
        List<Task> tasks = new List<Task>();
        List<Task> justAddedTasks = new List<Task>();

        public void AddTask(Task t)
        {
            justAddedTasks.Add(t);
        }

        public void Update()
        {
            // Iterating backwards lets RemoveAt run without skipping the next task.
            for (int i = tasks.Count - 1; i >= 0; --i)
            {
                if (!tasks[i].Update())
                {
                    tasks[i].End();
                    tasks.RemoveAt(i);
                }
            }

            MoveAllToTasks();
        }

        void MoveAllToTasks()
        {
            // Count is read again on each iteration, so tasks queued by a Begin call here are also
            // begun in this pass.
            for (int i = 0; i < justAddedTasks.Count; ++i)
            {
                justAddedTasks[i].Begin();
                tasks.Add(justAddedTasks[i]);
            }

            justAddedTasks.Clear();
        }

        /// <summary>
        /// Running tasks are dropped without End being called.
        /// </summary>
        public override void ReleaseSingletonData()
        {
            if (tasks.Count > 0)
            {
                Framework.Manager.Log.LogManager.LogWarning(
                    "TaskMgr has running tasks {0}, this tasks will be removed..",
                    tasks.Count
                    );
            }
            tasks.Clear();
        }
    }
}
