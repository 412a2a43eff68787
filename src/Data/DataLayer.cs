namespace EvviRio.Data.DataLayer
{
    /// <summary>
    /// One summed stock value (ILD) of a group of stock rows.
    /// </summary>
    public class SumaStanu<T>
    {
        public SumaStanu(T ild)
        {
            ILD = ild;
        }

        public T ILD { get; private set; }
    }

    /// <summary>
    /// Sums of IL and ILS of a group of document lines.
    /// </summary>
    public class SumaIlosci<T1, T2>
    {
        public SumaIlosci(T1 sumIl, T2 sumIls)
        {
            SumIl = sumIl;
            SumIls = sumIls;
        }

        public T1 SumIl { get; private set; }
        public T2 SumIls { get; private set; }
    }
}
