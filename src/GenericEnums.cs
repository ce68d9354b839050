/*
 * Choices for out-of-image sample points and for sampling between pixels.
 */
namespace LanviVio.Norvitra.Effects
{
    public enum WarpEdgeBehaviour
    {
        Zero, 
        Clamp, 
        Wrap, 
    }
    
    public enum WarpInterpolation
    {
        NearestNeighbour, 
        Bilinear, 
    }
}
