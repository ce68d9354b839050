/*
 * Base class for distortion effects, which read each output pixel from a computed source point.
 * Render first calls the subclass's InitializeFilter once per call. It then asks InverseTransform
 * where each pixel in its rectangles comes from and writes a bilinear sample of the source,
 * clamped to the image edges. Subclasses supply only the setup and the inverse mapping.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using PaintDotNet;
using PaintDotNet.Effects;

namespace LanviVio.Norvitra.Effects
{
    [EffectTypeHint(EffectTypeHint.Complex)]
    [EffectCategory(EffectCategory.Effect)]
    public abstract class WarpFilter : Effect
    {
        protected WarpEdgeBehaviour edgeBehaviour;
        protected WarpInterpolation interpolation;
        
        public WarpFilter(string name, Image image, Keys shortcutKeys, string subMenuName, EffectDirectives effectDirectives, bool isConfigurable) :
			base(name, image, shortcutKeys, subMenuName, effectDirectives, isConfigurable)
		{
			edgeBehaviour = WarpEdgeBehaviour.Clamp;
			interpolation = WarpInterpolation.Bilinear;
		}
		
		protected abstract void InitializeFilter(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length);
		protected abstract double[] InverseTransform(int x, int y);

        public unsafe override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // Runs before any InverseTransform call, so fields set during setup are ready when the
            // per-pixel mapping reads them.
            this.InitializeFilter(parameters, dstArgs, srcArgs, rois, startIndex, length);

            Surface dest = dstArgs.Surface;
            Surface source = srcArgs.Surface;

			// Handles only rois[startIndex] through rois[startIndex + length - 1], the slice given
			// to this call.
			for (int ri = startIndex; ri < (startIndex + length); ri++)
			{
				Rectangle rect = rois[ri];

				for (int y = rect.Top; y < rect.Bottom; y++)
				{
                    // The address is unchecked, so each rectangle must lie within the destination
                    // surface; dst then steps across the row one pixel at a time.
                    ColorBgra* dst = dest.GetPointAddressUnchecked(rect.Left, y);
				    
				    for (int x = rect.Left; x < rect.Right; x++)
				    {
				        // Gives a fractional source position for the output pixel, which is then
				        // sampled between neighbouring pixels.
				        double[] dPos = this.InverseTransform(x, y);

				        *dst = source.GetBilinearSample2Clamped((float)dPos[0], (float)dPos[1]);
						dst++;
					}
				}
			}
        }
    }
}
