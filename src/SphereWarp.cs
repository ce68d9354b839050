using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using PaintDotNet;
using PaintDotNet.Effects;

namespace LanviVio.Norvitra.Effects
{
    [EffectCategory(EffectCategory.Effect)]
    class SphereWarp : WarpFilter
    {
        //Translate paint effect parameters into local parameters;
        private double centreX = 0.5d;
        private double centreY = 0.5d;
        private double refractionIndex = 1.50d;

        private double a; // x radius
        private double b; // y radius
        private double a2;
        private double b2;
        private double icentreX;
        private double icentreY;
        private double rRefraction;
        private readonly double HALF_PI = Math.PI/2;
        
        private double Radius 
        {
			get 
			{
				return a;
			}
			set 
			{
				a = value;
				b = value;
				a2 = a * a;
				b2 = b * b;
			}
		}
        
        public SphereWarp() : base("Sphere", null, Keys.None, "Distort", EffectDirectives.None, true)
		{
		}
		
		
        public override EffectConfigDialog CreateConfigDialog()
        {
            AmountEffectConfigDialog dialog = new AmountEffectConfigDialog();
            dialog.Text = "Sphere";
            dialog.SliderLabel = "Amount";
            dialog.SliderMinimum = 0;
            dialog.SliderMaximum = 100;
            dialog.SliderInitialValue = 25;
            return dialog;
        }
        
        protected override void InitializeFilter(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            AmountEffectConfigToken effectParameters = parameters as AmountEffectConfigToken;
			// Maps the 0 to 100 slider onto a refraction index of 1 to 3; the default 25 gives
			// 1.5.
			refractionIndex = effectParameters.Amount / 50d;
            refractionIndex += 1;
            // Kept as a reciprocal so the per-pixel Snell step multiplies instead of divides; the
            // index is at least 1, so this never divides by zero.
            rRefraction = 1.0 / refractionIndex;

            Surface source = srcArgs.Surface;
			Rectangle rect = this.EnvironmentParameters.GetSelection(source.Bounds).GetBoundsInt();
			// The sphere centre sits at the middle of the selection bounds, because centreX and
			// centreY are both 0.5.
			icentreX = (rect.Width * centreX) + rect.Left;
			icentreY = (rect.Height * centreY) + rect.Top;
			// Uses half the shorter side, so a 200 by 100 selection gives a radius of 50; the
			// division is integer, so a side of 1 gives 0.
			this.Radius = Math.Min(rect.Width, rect.Height) / 2;
            // A zero radius would make a2 and b2 zero and divide by zero in InverseTransform, so
            // it is raised to 1.
            if (this.Radius == 0) {
                this.Radius = 1;
            }
        }

        protected override double[] InverseTransform(int x, int y)
		{
		    
		    
		    
		    // Given output x,y, find input x',y'
            double dx = (x-icentreX);
			double dy = (y-icentreY);
			
            double dxs = dx*dx;
            double dys = dy*dy;

double[] dPos;
			
			
			// True only for points strictly inside the ellipse; all other pixels map to themselves
			// below.
			if (dys < (b2-(b2*dxs/a2))) {			
	            // Depth of the sphere surface at this point; the factor under the root stays
	            // positive inside the ellipse.
	            double d = Math.Sqrt((1 - dxs/a2 - dys/b2) * (a*b));
	            // This is the depth in the z plane at incidence point
	            // Use depth and (dx,dy) and refraction to calculate the X' and Y'
                double dd = d*d;
                double n;
                dPos = new double[2] ;

	            // For x, pretend we've drawn a vertical line through the ellipse,and then y is y at Y and x is x at X
                // X equation
double m = HALF_PI-Math.Acos(dx/ Math.Sqrt(dxs +dd));
	            // Bends the incidence angle by the refraction ratio; at an index of 1 the ratio is
	            // 1, n is 0 and the pixel does not move.
	            n=m-Math.Asin(Math.Sin(m)*rRefraction);
	            dPos[0] = x - Math.Tan(n) * d;
	                
	            // Y equation
                double p = HALF_PI-Math.Acos(dy/ Math.Sqrt(dys+dd));
	            n=p-Math.Asin(Math.Sin(p)*rRefraction);
	            dPos[1] = y - Math.Tan(n) * d;
                
                return dPos;
			}
			
			dPos = new double[2] ;
			dPos[0] = x;
			dPos[1] = y;
			
            return dPos; 
		}
    }
}
