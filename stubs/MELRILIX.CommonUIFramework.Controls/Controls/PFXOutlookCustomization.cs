// Stand-in for the CommonUIFramework outlook-bar customization records (PFXOutlookCustomization, PFXOutlookGroupCustomization), saved as XML.
using System.Collections.Generic;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>What a user changed on an outlook bar: its width, how many groups show as buttons, the groups' order and selection.</summary>
    public class PFXOutlookCustomization
    {
        public string Name { get; set; }

        public double Width { get; set; }

        public int NavigationMaxGroups { get; set; }

        public List<PFXOutlookGroupCustomization> OutlookGroups { get; set; }
    }

    /// <summary>One group of a saved outlook bar, in the saved order.</summary>
    public class PFXOutlookGroupCustomization
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }
}
