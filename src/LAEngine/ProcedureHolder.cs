/*
 * Holds an Action in the public Procedure field, which the public constructor sets and the
 * parameterless constructor leaves null.
 */
using System;

namespace LAEngine
{
    public class ProcedureHolder
    {
        public Action Procedure;
        
        public void InitProcedure()
        {
        }
        
        public ProcedureHolder(Action _p)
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
