/*
 * Supplies the startup settings that App passes to the shell runner. These are a released
 * readiness level with a fixed application identifier, an extra add-ons component folder, the
 * feature set and the licensing provider.
 */
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Licensing;
using NationalInstruments.Shell;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace NationalInstruments.InteractivePXI
{
    public class StandaloneApplicationStartupInfo : StartupInfo
    {
        private const string ApplicationIdentifier = "RFmx SFP";

        public StandaloneApplicationStartupInfo()
            : base(CodeReadiness.Released, ApplicationIdentifier)
        {
        }

        public override IEnumerable<ComponentLocation> ComponentPaths
        {
            get
            {
                // Framework will append ./Components by default, but we want the top-level addons folder,
                // which will match the BasePath to include a Legacy and SFP folder.
                var addonsLocation = ComponentLocation.BuildLocation(this.GetType().Assembly, "Addons", includeSubfolders: true,
                    deployToPrivatePath: true);
                // Base component paths come first, then the Addons folder next to this assembly,
                // including its subfolders.
                return base.ComponentPaths.Concat(addonsLocation.ToEnumerable());
            }
        }

        public override IApplicationFeatureSet CreateFeatureSet()
        {
            // Passes itself so the feature set's base class receives this startup info.
            return new StandaloneApplicationFeatureSet(this);
        }

        public override ILicensingProvider CreateLicensingProvider()
        {
            return new PermissiveLicensingProvider();
        }
    }
}
