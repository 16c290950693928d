namespace FatalFightUniversalLib
{
    /// <summary>
    /// None is 0, the default for an unset field. The other members choose which side's progress
    /// wins when both exist.
    /// </summary>
    public enum ProgressHandling
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// If exists and lower use server data
        /// </summary>
        UseServerProgress,
        /// <summary>
        /// If exists and lower use client data
        /// </summary>
        UseClientProgress,
    }
}
