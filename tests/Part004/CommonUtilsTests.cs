/*
 * Tests helpers of the user-management code. These are CloneObject and the data comparison
 * CheckObjectsEqualsByData, CommonUtils.FilterCollection (which refills an ObservableCollectionEx
 * in place or creates one), the RemoveItem array extension, and the collection's batched update.
 * Collection events are recorded as action names joined with commas, so one string shows both how
 * many events came and of which kind.
 */
using System.Collections.Generic;
using System.Linq;
using UserManagement.Business;
using UserManagement.Classes;
using UserManagement.UserManagementServiceReference;
using Xunit;

namespace Suite.Tests.Part004
{
    public class CommonUtilsTests
    {
        /// <summary>
        /// One role with two features in a fixed order; the comparison test later reverses that
        /// order.
        /// </summary>
        private static TORBEVIKUser UserWithRole()
        {
            var features = new[] { new TORBEVIKFeature { FeatId = 7, FeatName = "Export" }, new TORBEVIKFeature { FeatId = 9, FeatName = "Print" } };
            var role = new TORBEVIKRole { RoleId = 3, RoleName = "Operators", TorbevikFeatures = features };
            return new TORBEVIKUser { UserId = 1, UserName = "ADM", UserFirstName = "Ann", TorbevikRoles = new[] { role } };
        }

        [Fact]
        public void CloneObject_CopiesTheData_AndCompareSeesEveryLaterChange()
        {
            var user = UserWithRole();
            var clone = user.CloneObject();

            // The clone holds new role objects, not references to the original's.
            Assert.NotSame(user.TorbevikRoles[0], clone.TorbevikRoles[0]);
            Assert.Equal("Print", clone.TorbevikRoles[0].TorbevikFeatures[1].FeatName);
            Assert.True(user.CheckObjectsEqualsByData(clone));

            // Same serialized length, other text.
            clone.UserFirstName = "Bob";
            Assert.False(user.CheckObjectsEqualsByData(clone));
            clone.UserFirstName = "Ann";

            // The comparison depends on the order of the features, which is why the controller sorts them.
            var features = clone.TorbevikRoles[0].TorbevikFeatures;
            clone.TorbevikRoles[0].TorbevikFeatures = new[] { features[1], features[0] };
            // Reversing the clone's features makes the two unequal while the original's array
            // keeps its order, so the arrays are not shared.
            Assert.False(user.CheckObjectsEqualsByData(clone));
            Assert.Equal("Export", user.TorbevikRoles[0].TorbevikFeatures[0].FeatName);
        }

        [Fact]
        public void FilterCollection_KeepsTheMatchingItemsInOrder_AndRaisesOneResetOnlyOnChange()
        {
            var users = Enumerable.Range(1, 6).Select(i => new TORBEVIKUser { UserId = i, Enabled = i % 2 == 0 }).ToList();
            // Starts with ids 5, 4 and 1 in that order. Only even ids are enabled, so 5 and 1 must
            // go and 2 and 6 must come in.
            var filtered = new ObservableCollectionEx<TORBEVIKUser>(new[] { users[4], users[3], users[0] });
            var events = new List<string>();
            filtered.CollectionChanged += (s, e) => events.Add(e.Action.ToString());

            CommonUtils.FilterCollection(ref filtered, u => u.Enabled, users);
            // Matches keep the order of the source list, and the whole refill raises one Reset.
            Assert.Equal(new[] { 2, 4, 6 }, filtered.Select(u => u.UserId));
            Assert.Equal("Reset", string.Join(",", events));

            // The same input changes nothing, so no event is raised.
            CommonUtils.FilterCollection(ref filtered, u => u.Enabled, users);
            Assert.Equal("Reset", string.Join(",", events));

            users[0].Enabled = true;
            users[5].Enabled = false;
            // Id 1 now passes and 6 no longer does, giving 1, 2, 4 and one more Reset.
            CommonUtils.FilterCollection(ref filtered, u => u.Enabled, users);
            Assert.Equal(new[] { 1, 2, 4 }, filtered.Select(u => u.UserId));
            Assert.Equal("Reset,Reset", string.Join(",", events));

            ObservableCollectionEx<TORBEVIKUser> created = null;
            // With a null collection the helper creates one, which is why it takes the collection
            // by ref.
            CommonUtils.FilterCollection(ref created, u => u.UserId > 4, users);
            Assert.Equal(new[] { 5, 6 }, created.Select(u => u.UserId));
        }

        [Fact]
        public void RemoveItem_RemovesTheFirstMatchOnly_AndReturnsTheSameArrayWithoutAMatch()
        {
            var role = new TORBEVIKRole { RoleId = 3 };
            var other = new TORBEVIKRole { RoleId = 4 };
            var roles = new[] { other, role, role };

            Assert.Equal(new[] { other, role }, roles.RemoveItem(role));
            // A separate object with the same RoleId is not a match, and without a match the very
            // same array comes back.
            Assert.Same(roles, roles.RemoveItem(new TORBEVIKRole { RoleId = 3 }));
        }

        [Fact]
        public void ObservableCollectionEx_RefillsAsTheStoreDoes_WithOneResetAtTheEnd()
        {
            var collection = new ObservableCollectionEx<TORBEVIKRole>(new[] { new TORBEVIKRole() });
            var events = new List<string>();
            collection.CollectionChanged += (s, e) => events.Add(e.Action.ToString());

            // BeginUpdate holds back notifications: Clear and AddRange raise nothing until
            // EndUpdate sends a single Reset.
            collection.BeginUpdate(true);
            collection.Clear();
            collection.AddRange(new[] { new TORBEVIKRole(), new TORBEVIKRole() });
            Assert.Empty(events);
            collection.EndUpdate();
            Assert.Equal(2, collection.Count);
            Assert.Equal("Reset", string.Join(",", events));
        }
    }
}
