using PaintDotNet.Effects;

namespace LanviVio.Norvitra.Effects
{
  /// <summary>
  /// Holds the centre, radius and refraction index of the sphere warp as plain doubles with no
  /// range checks, so any value set here reaches the effect unchanged.
  /// </summary>
  public class SphereWarpEffectConfigToken : EffectConfigToken
  {
    #region Private variables

    /// <summary>
    /// Fraction-style or pixel coordinates are not enforced here; the token stores whatever the
    /// caller supplies.
    /// </summary>
    private double centreX;
    private double centreY;
    private double radius;
    private double refractionIndex;

    #endregion Private variables




    #region Constructors

    /// <summary>
    /// Leaves all four fields at zero; the values are expected to be set through the properties
    /// before the token is used.
    /// </summary>
    public SphereWarpEffectConfigToken()

    {

    }




    /// <summary>
    /// This constructor is used to initialize a new token
    /// It sets the tokens values appropriately
    /// </summary>
    /// <param name="centreX"></param>
    /// <param name="centreY"></param>
    /// <param name="radius"></param>
    /// <param name="refractionIndex"></param>
    public SphereWarpEffectConfigToken(double centreX, double centreY, double radius, double refractionIndex)
    {
      this.centreX = centreX;
      this.centreY = centreY;
      this.radius = radius;
      this.refractionIndex = refractionIndex;
    }




    /// <summary>
    /// This c'tor is used to clone tokens
    /// Note that is can just make use of the PaintDotNet.Effect.EffectConfigToken object
    /// because it is reasonably simple.  Since the values are primatives, it
    /// can just use the assignment operator.
    /// </summary>
    /// <param name="token"></param>
    public SphereWarpEffectConfigToken(SphereWarpEffectConfigToken token)
      : base(token)
    {
      centreX = token.centreX;
      centreY = token.centreY;
      radius = token.radius;
      refractionIndex = token.refractionIndex;
    }

    #endregion Constructors




    #region Public Properties

    /// <summary>
    /// Public accessor to CentreX field - gives us read/write access to it
    /// from the effect.
    /// </summary>
    public double CentreX
    {
      get
      {
        return centreX;
      }
      set
      {
        centreX = value;
      }
    }




    /// <summary>
    /// Public accessor to CentreY field - gives us read/write access to it
    /// from the effect
    /// </summary>
    public double CentreY
    {
      get
      {
        return centreY;
      }
      set
      {
        centreY = value;
      }
    }




    /// <summary>
    /// Public accessor to radius field - gives us read/write access to it
    /// from the effect.
    /// </summary>
    public double Radius
    {
      get
      {
        return radius;
      }
      set
      {
        radius = value;
      }
    }




    /// <summary>
    /// Public accessor to refractionIndex field - gives us read/write access to it
    /// from the effectr.
    /// </summary>
    public double RefractionIndex
    {
      get
      {
        return refractionIndex;
      }
      set
      {
        refractionIndex = value;
      }
    }
    #endregion Public Properties





    #region Other Public Methods

    /// <summary>
    /// Clone method clones this object and returns it as an obect.  The caller can simply cast it to
    /// the appropriate token type.  When returned, the object is a deep-clone of this object.
    /// </summary>
    public override object Clone()
    {
      // Returns a new token built by the copy constructor, so the caller gets its own centre,
      // radius and refraction values and later edits to either token do not reach the other.
      return new SphereWarpEffectConfigToken(this);  
    }
    

    #endregion Other Public Methods
  }
}
