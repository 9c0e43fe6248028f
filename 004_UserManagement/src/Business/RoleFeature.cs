/*
 * Wraps a role and a feature as one grid row whose Enabled flag reads the role's feature list and
 * writes through ObjectsController. The constructor subscribes to the role's PropertyChanged, and
 * a TorbevikFeatures change on the role is raised again as an Enabled change, so a bound checkbox
 * refreshes after the relation changes. Dispose removes that subscription; until it runs, the role
 * holds a reference to the row and keeps notifying it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UserManagement.UserManagementServiceReference;

namespace UserManagement.Business
{
    /// <summary>
    /// One role and feature pair of the role features grid; Enabled tells and changes whether the
    /// role has the feature.
    /// </summary>
    public class RoleFeature : INotifyPropertyChanged, IEquatable<RoleFeature>, IDisposable
    {
        public RoleFeature(TORBEVIKRole role, TORBEVIKFeature feature)
        {
            Role = role;
            Feature = feature;
            Role.PropertyChanged += OnRolePropertyChanged;
        }

        public TORBEVIKRole Role { get; private set; }

        public TORBEVIKFeature Feature { get; private set; }

        public int FeatureId { get { return Feature.FeatId; } }

        public string FeatureModule { get { return Feature.FeatModule; } }

        public string FeatureName { get { return Feature.FeatName; } }

        public string FeatureDescription { get { return Feature.FeatDescription; } }

        public bool Enabled
        {
            // Matches by FeatId rather than by reference, so a separately fetched copy of the
            // feature still counts as enabled.
            get { return Role.TorbevikFeatures.Any(f => f.FeatId == FeatureId); }
            set
            {
                // Skips the call when the value already matches, so a binding that writes back an
                // unchanged value sends no change request.
                if (value != Enabled)
                    ObjectsController.ChangeRoleFeatureRelation(Role, Feature, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnRolePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (e.PropertyName == "TorbevikFeatures" && handler != null)
                handler(this, new PropertyChangedEventArgs("Enabled"));
        }

        public bool Equals(RoleFeature other)
        {
            // Compares references of Role and Feature, not ids, so two rows built from separately
            // fetched copies of the same role are unequal.
            return other != null && ReferenceEquals(Role, other.Role) && ReferenceEquals(Feature, other.Feature);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RoleFeature);
        }

        public override int GetHashCode()
        {
            return Role.GetHashCode() ^ Feature.GetHashCode();
        }

        public void Dispose()
        {
            Role.PropertyChanged -= OnRolePropertyChanged;
        }
    }
}
