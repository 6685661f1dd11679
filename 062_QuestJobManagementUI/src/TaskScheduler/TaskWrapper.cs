using System;
using System.Drawing;

namespace Quest.JobManagement.UI.TaskScheduler
{
    /// <summary>Обертка для задания, для связывания с DataGrid</summary>
    public class TaskWrapper : JobWrapperBase
    {
        private ITypeJobs<ITypeJobWin> m_typeJobs;
        private ISTJob m_stjob;

        /// <summary>Конструктор</summary>
        /// <param name="job">Задание</param>
        /// <param name="typeJobs">Типы заданий</param>
        public TaskWrapper(ISTJob job, ITypeJobs<ITypeJobWin> typeJobs)
            : base(job)
        {
            // m_stjob holds the same object as m_Job from the base; the properties below read
            // through Task, which casts m_Job.
            m_stjob = job;
            m_typeJobs = typeJobs;
        }


        /// <summary>Задание</summary>
        public ISTJob Task
        {
            get
            {
                return m_Job as ISTJob;
            }
        }


        /// <summary>Приложение, которое выбранно для выполнения при стратегии запуска</summary>
        public string AppName
        {
            get
            {
                return Task.AppName;
            }
            set
            {
                Task.AppName = value;
            }
        }


        /// <summary>Параметры, которые будут переданы приложению</summary>
        public string Parameters
        {
            get
            {
                return Task.Parameters;
            }
            set
            {
                Task.Parameters = value;
            }
        }



        /// <summary>Информация о пользователе</summary>
        public Byte[] UserData
        {
            get
            {
                return Task.UserData;
            }
            set
            {
                Task.UserData = value;
            }
        }


        /// <summary>Рабочий каталог</summary>
        public string WorkDir
        {
            get
            {
                return Task.WorkDir;
            }
            set
            {
                Task.WorkDir = value;
            }
        }


        /// <summary>Статус задачи</summary>
        public string Status
        {
            get
            {
                return Task.Status;
            }
            set
            {
                Task.Status = value;
            }
        }



        /// <summary>метод возвращает иконку для типа задания. Если тип задает не определен, то использует 
        /// иконку по умолчанию</summary>
        protected override Image GetImage()
        {
            // The base icon is the fallback when no task type filter matches the name.
            Image j = base.GetImage();

            foreach (ITypeJobWin t in m_typeJobs)
            {
                // The first type whose Filter occurs in the task name supplies the icon, so the
                // order of the type list matters.
                if (m_Job.Name.IndexOf(t.Filter) != -1)
                {
                    j = t.Icon;
                    break;
                }
            }
            return j;
        }
    }
}
