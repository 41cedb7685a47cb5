/*
 * RunAndStop calls Holder's Procedure, then stops Ticker; the caller must assign both fields
 * first, since the constructor sets neither.
 */
namespace LAEngine
{
    public class TimedProcedure
    {
        public ProcedureHolder Holder;
        public Timers.Timer Ticker;
        
        public void InitState()
        {
        }
        
        public TimedProcedure()
        {
            InitState();
        }
        
        public void RunAndStop()
        {
            Holder.Procedure();
            Ticker.Stop();
        }
    }
}
