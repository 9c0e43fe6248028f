/*
 * Holds a user's identity and contact details, all set once through the constructor. It also
 * provides a comparer that orders users by their initials. The comparer treats null users as
 * smaller than any other user, so a sort can handle lists that contain nulls.
 */
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// User entity
    /// </summary>
    public class User: Interfaces.IUser
    {
        /// <summary>
        /// Each value is stored as given with no checks, so null or empty strings are kept.
        /// </summary>
        public User(int id, string initials, string firstName, string surName, string organisation, string emailAddress)
        {
            Id = id;
            Initials = initials;
            FirstName = firstName;
            SurName = surName;
            Organisation = organisation;
            EmailAddress = emailAddress;
        }

        /// <summary>
        /// Gets Id.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the Initials of the User
        /// </summary>
        public string Initials { get; private set; }

        /// <summary>
        /// Gets the FirstName of the User
        /// </summary>
        public string FirstName { get; private set; }

        /// <summary>
        /// Gets the SurName of the User
        /// </summary>
        public string SurName { get; private set; }

        /// <summary>
        /// Gets the Organisation of the User
        /// </summary>
        public string Organisation { get; private set; }

        /// <summary>
        /// Gets the emailadress of the User
        /// </summary>
        public string EmailAddress { get; private set; }

        /// <summary>
        /// Can be passed to List&lt;User&gt;.Sort to order users by initials.
        /// </summary>
        public class SortByInitials : IComparer<User>
        {
            public int Compare(User x, User y)
            {
                // A null user sorts before any non-null user, and two nulls are equal. For
                // example, with [null, "KB", null], the nulls come first.
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                    else
                    {
                        // string.Compare compares using the current culture and puts null initials
                        // first. For example, "AB" against "CD" gives a negative value, so "AB"
                        // comes first.
                        return string.Compare(x.Initials, y.Initials);
                    }

                }
            }
        }
    }
}
