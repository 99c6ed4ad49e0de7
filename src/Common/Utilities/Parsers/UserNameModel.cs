/*
 * Splits an account string into domain and user name, accepting either a backslash form or an
 * at-sign form, and reports whether both parts were found.
 */
using System.Linq;

namespace Common.Utilities.Parsers
{
    public class UserNameModel
    {
        public string Domain { get; set; }

        public string Username { get; set; }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Domain);
        }
    }

    public class UserNameParser : IStringValueParser<UserNameModel>
    {
        public static UserNameParser getInstance()
        {
            return new UserNameParser();
        }

        public UserNameModel Parse(string value)
        {
            // Input with neither separator leaves both parts null, so IsValid returns false; a
            // null value throws on Contains.
            var model = new UserNameModel();

            // Format 1 is like DOMAIN\user, Format 2 is like user@DOMAIN.LAB
            if (value.Contains('\\'))
            {
                // Only the first two segments are used, so "A\b\c" gives domain A and user b.
                var splits = value.Split('\\');
                model.Domain = splits[0];
                model.Username = splits[1];
            }
            else if (value.Contains('@'))
            {
                var splits = value.Split('@');
                model.Domain = splits[1];
                model.Username = splits[0];
            }

            return model;
        }
    }
}
