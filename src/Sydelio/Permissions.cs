namespace Sydelio
{
    /// <summary>
    /// Read permission of a stored object, with the numbers Nakama uses.
    /// </summary>
    public enum ReadPermission
    {
        NoRead = 0,
        OwenerRead = 1,
        PublicRead = 2
    }

    /// <summary>
    /// Write permission of a stored object, with the numbers Nakama uses.
    /// </summary>
    public enum WritePermession
    {
        NoWrite = 0,
        OwnerWrite = 1
    }
}
