/*
 * Names four attachment kinds, valued 0 to 3 in declaration order.
 */
namespace Velranex.Core.Shared.Attachment
{
    public enum AttachmentType
    {
        FormSchema,
        FormInstance,
        ProfilePicture,
        StyleSheet
    }
}
