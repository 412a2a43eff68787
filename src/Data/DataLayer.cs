namespace EvviRio.Data.DataLayer
{
    /// <summary>
    /// One summed stock value (ILD) of a group of stock rows.
    /// </summary>
    public class bo<T>
    {
        public bo(T ild)
        {
            ILD = ild;
        }

        public T ILD { get; private set; }
    }

    /// <summary>
    /// Sums of IL and ILS of a group of document lines.
    /// </summary>
    public class bb<T1, T2>
    {
        public bb(T1 sumIl, T2 sumIls)
        {
            SumIl = sumIl;
            SumIls = sumIls;
        }

        public T1 SumIl { get; private set; }
        public T2 SumIls { get; private set; }
    }
}
