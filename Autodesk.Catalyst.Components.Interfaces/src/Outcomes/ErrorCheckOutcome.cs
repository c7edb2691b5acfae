using System;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
    /// <summary>
    /// The error of a check that failed in a method: it is reported to the outcome manager, and
    /// the caller throws the exception it gives to leave the operation.
    /// </summary>
    public class ErrorCheckOutcome : Outcome
    {
        public ErrorCheckOutcome(MethodBase method, CheckType check)
            : base(string.Format("{0} failed in {1}.{2}", check, method.DeclaringType == null ? "" : method.DeclaringType.FullName, method.Name), OutcomeSeverity.Error)
        {
        }

        /// <summary>
        /// Reports the failed check and gives the exception that ends the operation.
        /// </summary>
        public static CheckException Fail(MethodBase method, CheckType check)
        {
            ErrorCheckOutcome outcome = new ErrorCheckOutcome(method, check);
            OutcomeManager.Instance.AddOutcome(outcome);
            return new CheckException(outcome.Description, check);
        }
    }

    /// <summary>
    /// Ends an operation whose check failed.
    /// </summary>
    public class CheckException : Exception
    {
        public CheckException(string message, CheckType check)
            : base(message)
        {
            Check = check;
        }

        public CheckType Check { get; private set; }
    }
}
