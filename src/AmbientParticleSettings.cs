/// <summary>
/// Holds minimum and maximum bounds for particle size and emission.
/// </summary>
class AmbientParticleSettings{
    public float minSize;
    public float maxSize;
    public float minEmission;
    public float maxEmission;
}
