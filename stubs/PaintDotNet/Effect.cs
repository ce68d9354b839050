// Stand-in for the host's PaintDotNet.Effects types that the plug-in calls: the effect base
// class, its tokens, plain dialogs that hold slider settings, and the attributes.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    public enum EffectCategory { Effect }
    public enum EffectTypeHint { Complex }
    public enum EffectDirectives { None }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EffectCategoryAttribute : Attribute
    {
        public EffectCategoryAttribute(EffectCategory category) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EffectTypeHintAttribute : Attribute
    {
        public EffectTypeHintAttribute(EffectTypeHint typeHint) { }
    }

    public class EffectEnvironmentParameters
    {
        private readonly PdnRegion selection;

        /// <param name="selection">The selected region, or null when nothing is selected.</param>
        public EffectEnvironmentParameters(PdnRegion selection)
        {
            this.selection = selection;
        }

        public PdnRegion GetSelection(Rectangle bounds)
        {
            return selection ?? new PdnRegion(bounds);
        }
    }

    public abstract class Effect
    {
        /// <summary>
        /// This stub keeps only the name and submenu name and drops the image, shortcut keys,
        /// directives and configurable flag, whereas the host's Effect keeps the image as its Image
        /// property.
        /// </summary>
        protected Effect(string name, Image image, Keys shortcutKeys, string subMenuName, EffectDirectives effectDirectives, bool isConfigurable)
        {
            Name = name;
            SubMenuName = subMenuName;
            EnvironmentParameters = new EffectEnvironmentParameters(null);
        }

        public string Name { get; private set; }
        public string SubMenuName { get; private set; }
        public EffectEnvironmentParameters EnvironmentParameters { get; set; }

        public virtual EffectConfigDialog CreateConfigDialog()
        {
            return null;
        }

        public abstract void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length);
    }

    public abstract class EffectConfigToken : ICloneable
    {
        protected EffectConfigToken()
        {
        }

        protected EffectConfigToken(EffectConfigToken copyMe)
        {
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class AmountEffectConfigToken : EffectConfigToken
    {
        public AmountEffectConfigToken(int amount) { Amount = amount; }
        public int Amount { get; set; }
    }

    public class ThreeAmountsConfigToken : EffectConfigToken
    {
        public ThreeAmountsConfigToken(int amount1, int amount2, int amount3)
        {
            Amount1 = amount1;
            Amount2 = amount2;
            Amount3 = amount3;
        }

        public int Amount1 { get; set; }
        public int Amount2 { get; set; }
        public int Amount3 { get; set; }
    }

    /// <summary>The host's dialog window; here it only holds its title, so no display is needed.</summary>
    public class EffectConfigDialog
    {
        public string Text { get; set; }
    }

    /// <summary>Holds one slider's settings; no slider is drawn.</summary>
    public class AmountEffectConfigDialog : EffectConfigDialog
    {
        public string SliderLabel { get; set; }
        public int SliderMinimum { get; set; }
        public int SliderMaximum { get; set; }
        public int SliderInitialValue { get; set; }
    }

    /// <summary>Holds three sliders' settings; no slider is drawn.</summary>
    public class ThreeAmountsConfigDialog : EffectConfigDialog
    {
        public string Amount1Label { get; set; }
        public int Amount1Minimum { get; set; }
        public int Amount1Maximum { get; set; }
        public int Amount1Default { get; set; }
        public string Amount2Label { get; set; }
        public int Amount2Minimum { get; set; }
        public int Amount2Maximum { get; set; }
        public int Amount2Default { get; set; }
        public string Amount3Label { get; set; }
        public int Amount3Minimum { get; set; }
        public int Amount3Maximum { get; set; }
        public int Amount3Default { get; set; }
    }
}
