using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// The outcome of one account lookup. Exactly one of Account and Error is set, depending on the
    /// constructor used.
    /// </summary>
    public sealed class AccountLookupResult
    {
        /// <summary>
        /// Success case: Error stays null.
        /// </summary>
        public AccountLookupResult(string inputAccountName, ADAccountModel account)
        {
            if (inputAccountName == null)
                throw new ArgumentNullException("inputAccountName");
            if (account == null)
                throw new ArgumentNullException("account");

            InputAccountName = inputAccountName;
            Account = account;
        }

        /// <summary>
        /// Failure case: Account stays null, and the message is required so that a failure is never
        /// left without an explanation.
        /// </summary>
        public AccountLookupResult(string inputAccountName, string error)
        {
            if (inputAccountName == null)
                throw new ArgumentNullException("inputAccountName");
            if (error == null)
                throw new ArgumentNullException("error");

            InputAccountName = inputAccountName;
            Error = error;
        }

        /// <summary>
        /// Gets the input account name that was looked up to yield this result.
        /// </summary>
        public string InputAccountName { get; private set; }

        /// <summary>
        /// Gets the error encountered, if any, that caused the lookup to fail.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Gets the account that was found and resolved.
        /// </summary>
        public ADAccountModel Account { get; private set; }
    }
}
