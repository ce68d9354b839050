/*
 * Distorts an image by shifting each output pixel's sampling point in a direction taken from 2D
 * Perlin noise. The base Render calls InitializeFilter first, which turns the three dialog sliders
 * and the selection size into a noise frequency, a shift length and an angle factor.
 * InverseTransform then applies these to every pixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using PaintDotNet;
using PaintDotNet.Effects;

namespace LanviVio.Norvitra.Effects
{
    [EffectCategory(EffectCategory.Effect)]
    class DentsWarp : WarpFilter
    {
        //Translate paint effect parameters into local parameters;
        private double xScale = 100d;
        private double yScale = 100d;
        private double amount = 0.5d;
        private double turbulence = 2.0d;
		
		private double xScaleR;
		private double yScaleR;
        private double amtScale;
        private double theta; 
        
        public DentsWarp() : base("Dents", null, Keys.None, "Distort", EffectDirectives.None, true)
		{
		}
		
		
        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
            dialog.Text = "Dents";
            dialog.Amount1Label = "Scale";
            dialog.Amount1Minimum = 0;
            dialog.Amount1Maximum = 100;
            dialog.Amount1Default = 25;
            dialog.Amount2Label = "Amount";
            dialog.Amount2Minimum = 0;
            dialog.Amount2Maximum = 100;
            dialog.Amount2Default = 75;
            dialog.Amount3Label = "Turbulance";
            dialog.Amount3Minimum = 5;
            dialog.Amount3Maximum = 50;
            dialog.Amount3Default = 10;

            return dialog;
        }
		protected override void InitializeFilter(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
		{
			Surface source = srcArgs.Surface;
			Rectangle rect = this.EnvironmentParameters.GetSelection(source.Bounds).GetBoundsInt();
			// Scale slider values are relative to an 800-pixel selection side; for example, a
			// 400x600 selection gives 0.5, so a slider value of 25 makes xScale 12.5.
			double scale = Math.Min(rect.Width, rect.Height) / 800d;

			ThreeAmountsConfigToken effectParameters = parameters as ThreeAmountsConfigToken;
			// A scale slider of 0 makes xScale and yScale zero; their reciprocals are then taken as
			// 0, so with amtScale also 0 no pixel moves.
			xScale = scale * effectParameters.Amount1;
			yScale = xScale;
			amount = effectParameters.Amount2/100d;
			// Turbulence slider values from 5 to 50 become 0.5 to 5, and theta multiplies the
			// noise value by 2π times that to get an angle.
			turbulence = effectParameters.Amount3/10d;
			

			xScaleR = xScale == 0 ? 0 : 1.0/xScale;
			yScaleR = yScale == 0 ? 0 : 1.0/yScale;
			// Shift length in pixels; for example, Amount 75 with xScale 12.5 gives 0.75 × 12.5 =
			// 9.375.
			amtScale =  amount * yScale;
			theta = 2.0 * Math.PI * turbulence;
		}
		
		protected override double[] InverseTransform(int x, int y)
		{
		    // Divides pixel coordinates by xScale before sampling the noise, so a larger scale
		    // stretches the dent pattern over more pixels.
		    double noise = this.GetNoise(x*xScaleR,y*xScaleR) * theta;
		    double[] dPos = new double[2] ;

			// Sin(-noise) and Cos(noise) form a unit vector, so every sample point lies amtScale
			// pixels from (x, y).
			dPos[0] = (x + (amtScale * Math.Sin(-noise)));
			dPos[1] = (y + (amtScale * Math.Cos(noise))); 
			
            return dPos; 
		}
		
		/// <summary>
		/// All noise comes from PerlinNoise.GetNoise2D.
		/// </summary>
		private double GetNoise(double x, double y)
		{
		    return PerlinNoise.GetNoise2D(x,y);
		}
    }
}
