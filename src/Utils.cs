using System;

public static class Utils
{
    /// <summary>
    /// A new Guid as 22 URL-safe base64 characters.
    /// </summary>
    public static string GenerateShortGuid()
    {
        return Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Substring(0, 22).Replace('/', '_').Replace('+', '-');
    }
}
