// Stand-in for SharePoint's feature receiver classes: stsadm's activatefeature, deactivatefeature, installfeature and
// uninstallfeature call the receiver that a feature.xml names, with the feature's parent (by its Scope) in the properties.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("stsadm")]

namespace Microsoft.SharePoint
{
    public class SPFeature
    {
        private readonly object _Parent;

        internal SPFeature(object parent)
        {
            _Parent = parent;
        }

        public object Parent
        {
            get { return _Parent; }
        }
    }

    public class SPFeatureReceiverProperties
    {
        private readonly SPFeature _Feature;

        internal SPFeatureReceiverProperties(SPFeature feature)
        {
            _Feature = feature;
        }

        public SPFeature Feature
        {
            get { return _Feature; }
        }
    }

    public abstract class SPFeatureReceiver
    {
        public virtual void FeatureActivated(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
        }
    }
}
