namespace PSNv3
{
    /// <summary>
    /// The queue of jobs that devices report by themselves; it works as JobInfoTable does.
    /// </summary>
    public class JobIdTable : JobInfoTable
    {
        private static readonly JobIdTable instance = new JobIdTable();

        private JobIdTable() { }

        public static new JobIdTable Instance
        {
            get { return instance; }
        }
    }
}
