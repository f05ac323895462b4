using System.Collections.Generic;
using Norlebex.Core.Presentation.Commands;


namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution
{
    /// <summary>
    /// Use CommandList to combine multiple commandds to one command
    /// </summary>   
    public class CommandList : List<IRaiseCanExecuteChanged>, IRaiseCanExecuteChanged
    {
        #region PUBLIC

        /// <summary>
        /// Forwards to every contained command in list order; an empty list does nothing.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            foreach (var command in this)
            {
                command.RaiseCanExecuteChanged();
            }
        }

        #endregion
    }
}
