namespace MeltaNor.Advance_Classes
{
    /// <summary>
    /// Task codes the POS forms pass to SaveTransaction/PostTransaction and ChangeTransactionMode.
    /// </summary>
    public static class ProgramMode
    {
        public const int Post = 0;
        public const int Update = 1;
        public const int Delete = 2;
    }
}
