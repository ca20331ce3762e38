namespace PELDEBEX.Client.Framework.Business
{
    /// <summary>
    /// The business item of a contact or company
    /// </summary>
    public class ContactItem
    {
    }
}
