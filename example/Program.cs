// The host's part: finds the plug-in's effects, takes slider values for the effect's dialog as
// a token, renders an image file with the whole image selected and saves the result as PNG.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

using PaintDotNet;
using PaintDotNet.Effects;
using LanviVio.Norvitra.Effects;

public static class Program
{
    /// <summary>
    /// Builds a new instance of every concrete Effect type in the assembly that holds WarpFilter,
    /// so each such type needs a public parameterless constructor. It then takes the first whose
    /// Name matches exactly, case included. Each call creates fresh instances.
    /// </summary>
    public static Effect Find(string name)
    {
        Effect[] effects = typeof(WarpFilter).Assembly.GetTypes()
            .Where(t => typeof(Effect).IsAssignableFrom(t) && !t.IsAbstract)
            .Select(t => (Effect)Activator.CreateInstance(t)).ToArray();
        Effect found = effects.FirstOrDefault(e => e.Name == name);
        if (found == null)
        {
            // The names appear in the order GetTypes returned their types, joined by ", ". The
            // tests look for "Dents, Sphere" in this message.
            throw new ArgumentException("Unknown effect " + name + "; found: " + string.Join(", ", effects.Select(e => e.Name)));
        }
        return found;
    }

    /// <summary>Each slider of the dialog as its label, minimum, maximum and default.</summary>
    public static (string Label, int Min, int Max, int Default)[] Sliders(EffectConfigDialog dialog)
    {
        // A one-slider dialog is tried first. Any other dialog is cast to the three-slider kind,
        // so a third kind throws InvalidCastException. A null dialog passes both lines and fails
        // on the first property read.
        AmountEffectConfigDialog one = dialog as AmountEffectConfigDialog;
        if (one != null)
        {
            return new[] { (one.SliderLabel, one.SliderMinimum, one.SliderMaximum, one.SliderInitialValue) };
        }
        ThreeAmountsConfigDialog three = (ThreeAmountsConfigDialog)dialog;
        return new[]
        {
            (three.Amount1Label, three.Amount1Minimum, three.Amount1Maximum, three.Amount1Default),
            (three.Amount2Label, three.Amount2Minimum, three.Amount2Maximum, three.Amount2Default),
            (three.Amount3Label, three.Amount3Minimum, three.Amount3Maximum, three.Amount3Default),
        };
    }

    /// <summary>The token of the dialog's sliders; a value not given takes the slider's default.</summary>
    public static EffectConfigToken MakeToken(EffectConfigDialog dialog, params int[] given)
    {
        var sliders = Sliders(dialog);
        int[] values = new int[sliders.Length];
        for (int i = 0; i < sliders.Length; i++)
        {
            var s = sliders[i];
            // Missing values take the slider's default and extra values are ignored. For Dents
            // (Scale 25, Amount 75, Turbulance 10 by default), giving 25 and 0 yields 25, 0, 10.
            values[i] = i < given.Length ? given[i] : s.Default;
            // The range is inclusive and defaults are checked too. For a range of 0 to 100, the
            // value 101 is refused.
            if (values[i] < s.Min || values[i] > s.Max)
            {
                throw new ArgumentException(s.Label + " must be from " + s.Min + " to " + s.Max);
            }
            // Each slider is printed as soon as it passes, so sliders checked before a refused one
            // have already been written.
            Console.WriteLine("  {0}: {1} ({2} to {3})", s.Label, values[i], s.Min, s.Max);
        }
        // Sliders returns one or three entries, so values[2] exists whenever this branch is not
        // taken.
        if (values.Length == 1)
        {
            return new AmountEffectConfigToken(values[0]);
        }
        return new ThreeAmountsConfigToken(values[0], values[1], values[2]);
    }

    /// <summary>Renders a copy of the source with the given selection and rectangle of interest.</summary>
    public static Surface Render(Effect effect, EffectConfigToken token, Surface source, Rectangle selection, Rectangle roi)
    {
        // The effect writes only inside the rectangle of interest, so dest starts as a full copy.
        // Pixels outside that rectangle stay equal to the source.
        Surface dest = new Surface(source.Width, source.Height);
        for (int y = 0; y < source.Height; y++)
        {
            for (int x = 0; x < source.Width; x++)
            {
                dest[x, y] = source[x, y];
            }
        }
        // Must be set before Render, because the effect reads the selection from
        // EnvironmentParameters.
        effect.EnvironmentParameters = new EffectEnvironmentParameters(new PdnRegion(selection));
        // One rectangle of interest, passed as start index 0 and length 1.
        effect.Render(token, new RenderArgs(dest), new RenderArgs(source), new[] { roi }, 0, 1);
        return dest;
    }

    public static int Main(string[] args)
    {
        // Exit codes are 2 for too few arguments, 1 for an ArgumentException from Find or
        // MakeToken, and 0 on success. Any other exception propagates.
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: <effect name> <input image> <output.png> [slider values...]");
            return 2;
        }
        try
        {
            Effect effect = Find(args[0]);
            EffectConfigDialog dialog = effect.CreateConfigDialog();
            Console.WriteLine(dialog.Text);
            // Slider values start at the fourth argument, in slider order.
            EffectConfigToken token = MakeToken(dialog, args.Skip(3).Select(int.Parse).ToArray());

            Surface source;
            using (Bitmap input = new Bitmap(args[1]))
            {
                source = new Surface(input.Width, input.Height);
                for (int y = 0; y < input.Height; y++)
                {
                    for (int x = 0; x < input.Width; x++)
                    {
                        Color c = input.GetPixel(x, y);
                        // The ARGB Color is copied channel by channel into BGRA order, with no
                        // conversion of values.
                        source[x, y] = new ColorBgra { B = c.B, G = c.G, R = c.R, A = c.A };
                    }
                }
            }

            // The whole image is both the selection and the rectangle of interest.
            Surface dest = Render(effect, token, source, source.Bounds, source.Bounds);
            // Format32bppArgb keeps the alpha channel. Color.FromArgb takes A, R, G, B in that
            // order.
            using (Bitmap output = new Bitmap(dest.Width, dest.Height, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < dest.Height; y++)
                {
                    for (int x = 0; x < dest.Width; x++)
                    {
                        ColorBgra c = dest[x, y];
                        output.SetPixel(x, y, Color.FromArgb(c.A, c.R, c.G, c.B));
                    }
                }
                output.Save(args[2], ImageFormat.Png);
            }
            return 0;
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
    }
}
