/*
 * Pairs a user with a feature for display and exposes the feature's id, module, name and
 * description. Unlike the role and user rows, it has no Enabled flag and subscribes to no events,
 * so Dispose has nothing to release.
 */
using System;
using UserManagement.UserManagementServiceReference;

namespace UserManagement.Business
{
    /// <summary>
    /// A feature that a user has through one of the user's roles.
    /// </summary>
    public class UserFeature : IEquatable<UserFeature>, IDisposable
    {
        public UserFeature(TORBEVIKUser user, TORBEVIKFeature feature)
        {
            User = user;
            Feature = feature;
        }

        public TORBEVIKUser User { get; private set; }

        public TORBEVIKFeature Feature { get; private set; }

        public int FeatureId { get { return Feature.FeatId; } }

        public string FeatureModule { get { return Feature.FeatModule; } }

        public string FeatureName { get { return Feature.FeatName; } }

        public string FeatureDescription { get { return Feature.FeatDescription; } }

        public bool Equals(UserFeature other)
        {
            // Equality compares references of User and Feature, and GetHashCode combines their
            // hashes with XOR to match.
            return other != null && ReferenceEquals(User, other.User) && ReferenceEquals(Feature, other.Feature);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserFeature);
        }

        public override int GetHashCode()
        {
            return User.GetHashCode() ^ Feature.GetHashCode();
        }

        public void Dispose()
        {
        }
    }
}
