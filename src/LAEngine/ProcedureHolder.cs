/*
 * Holds a @delegate in the public Procedure field, which the public constructor sets and the
 * parameterless constructor leaves null.
 */
namespace LAEngine
{
    public class ProcedureHolder
    {
        public @delegate Procedure;
        
        public void InitProcedure()
        {
        }
        
        public ProcedureHolder(@delegate _p)
        {
            InitProcedure();
            Procedure = _p;
        }
        
        protected internal ProcedureHolder()
        {
            InitProcedure();
        }
    }
}
