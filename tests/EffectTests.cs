/*
 * Drives the Dents and Sphere effects through Program's Find, MakeToken and Render, the same path
 * the command line takes. Each test starts from a fixed computed pattern and compares result
 * pixels exactly with the source to see which pixels an effect moved.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;

using PaintDotNet;
using PaintDotNet.Effects;
using LanviVio.Norvitra.Effects;

public class EffectTests
{
    private static Surface Pattern(int width, int height)
    {
        Surface surface = new Surface(width, height);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // The byte casts wrap. For example, B at (10, 3) is 370 + 33 = 403, which becomes
                // 147.
                surface[x, y] = new ColorBgra { B = (byte)(x * 37 + y * 11), G = (byte)(x * y), R = (byte)(y * 53), A = 255 };
            }
        }
        return surface;
    }

    // Renders the named effect through the start's path, with the whole image selected unless
    // a selection is given.
    private static Surface Apply(string name, Surface source, int[] values, Rectangle? selection = null, Rectangle? roi = null)
    {
        Effect effect = Program.Find(name);
        EffectConfigToken token = Program.MakeToken(effect.CreateConfigDialog(), values);
        return Program.Render(effect, token, source, selection ?? source.Bounds, roi ?? source.Bounds);
    }

    /// <summary>
    /// ColorBgra is a struct without its own Equals, so all four byte fields are compared.
    /// </summary>
    private static bool Same(Surface a, Surface b, int x, int y)
    {
        return a[x, y].Equals(b[x, y]);
    }

    /// <summary>
    /// Walks a's size, so b must be at least as large as a.
    /// </summary>
    private static bool AllSame(Surface a, Surface b)
    {
        for (int y = 0; y < a.Height; y++)
        {
            for (int x = 0; x < a.Width; x++)
            {
                if (!Same(a, b, x, y)) return false;
            }
        }
        return true;
    }

    [Fact]
    public void CloneCopiesTheSphereTokenWithoutSharingIt()
    {
        // The arguments map in order to CentreX, CentreY, Radius and RefractionIndex, as the next
        // assertion checks.
        SphereWarpEffectConfigToken token = new SphereWarpEffectConfigToken(0.25, 0.75, 40, 1.5);
        SphereWarpEffectConfigToken copy = (SphereWarpEffectConfigToken)token.Clone();
        Assert.Equal(new[] { 0.25, 0.75, 40, 1.5 }, new[] { copy.CentreX, copy.CentreY, copy.Radius, copy.RefractionIndex });
        copy.CentreX = 0.5;
        copy.RefractionIndex = 2;
        Assert.Equal(0.25, token.CentreX);
        Assert.Equal(1.5, token.RefractionIndex);
    }

    [Fact]
    public void DentsDisplacesByNoiseAndLeavesTheImageAtAmountOrScaleZero()
    {
        var sliders = Program.Sliders(Program.Find("Dents").CreateConfigDialog());
        // The tuples must match label spelling, range and default exactly.
        Assert.Equal(new[] { ("Scale", 0, 100, 25), ("Amount", 0, 100, 75), ("Turbulance", 5, 50, 10) }, sliders);

        Surface source = Pattern(120, 90);
        Surface first = Apply("Dents", source, new int[0]);
        Assert.False(AllSame(source, first));
        // A second render of the same input gives identical pixels.
        Assert.True(AllSame(first, Apply("Dents", source, new int[0])));
        // Here Amount is 0, while Scale stays 25 and Turbulance keeps its default of 10. The next
        // call sets Scale to 0 and leaves Amount at 75.
        Assert.True(AllSame(source, Apply("Dents", source, new[] { 25, 0 })));
        Assert.True(AllSame(source, Apply("Dents", source, new[] { 0 })));
    }

    [Fact]
    public void SphereMovesOnlyPixelsInsideTheCircleAroundItsCentre()
    {
        Surface source = Pattern(80, 60);
        Surface dest = Apply("Sphere", source, new int[0]);
        // Centre (40, 30), radius 30.
        Assert.True(Same(source, dest, 40, 30));
        // Corners and the top-middle pixel lie outside or on the edge of the circle.
        Assert.True(Same(source, dest, 5, 5) && Same(source, dest, 75, 55) && Same(source, dest, 40, 0));
        Assert.Contains(Enumerable.Range(25, 30), x => !Same(source, dest, x, 20));
        Assert.True(AllSame(source, Apply("Sphere", source, new[] { 0 })));
    }

    [Fact]
    public void SphereIsCentredOnTheSelection()
    {
        Surface source = Pattern(80, 60);
        // Centre (60, 20), radius 10.
        Surface dest = Apply("Sphere", source, new int[0], new Rectangle(50, 10, 20, 20));
        // (60, 31) is 11 below the centre, just beyond radius 10.
        Assert.True(Same(source, dest, 60, 20) && Same(source, dest, 40, 30) && Same(source, dest, 60, 31));
        Assert.Contains(Enumerable.Range(52, 16), x => !Same(source, dest, x, 15));

        // A one-pixel-wide selection only has to render without throwing.
        Apply("Sphere", source, new int[0], new Rectangle(10, 10, 1, 20));
    }

    [Fact]
    public void RenderWritesOnlyTheRectangleOfInterest()
    {
        Surface source = Pattern(60, 60);
        Rectangle roi = new Rectangle(10, 20, 30, 15);
        // Scale and Amount are at their maximum of 100, so pixels inside the rectangle do change.
        Surface dest = Apply("Dents", source, new[] { 100, 100 }, null, roi);
        for (int y = 0; y < 60; y++)
        {
            for (int x = 0; x < 60; x++)
            {
                Assert.True(roi.Contains(x, y) || Same(source, dest, x, y));
            }
        }
        Assert.False(AllSame(source, dest));
    }

    [Fact]
    public void TheStartRefusesAnUnknownEffectAndAValueOutOfRange()
    {
        Assert.Contains("Dents, Sphere", Assert.Throws<ArgumentException>(() => Program.Find("Twirl")).Message);
        EffectConfigDialog dialog = Program.Find("Sphere").CreateConfigDialog();
        // 101 is above the maximum of 100 of Sphere's first slider.
        Assert.Contains("0 to 100", Assert.Throws<ArgumentException>(() => Program.MakeToken(dialog, 101)).Message);
    }
}
