namespace Raldator.Gdi
{
    /// <summary>
    /// Values passed to SetGraphicsMode. Advanced is needed for SetWorldTransform.
    /// </summary>
    internal enum GraphicsMode
    {
        Compatible = 1,
        Advanced = 2
    }
}
