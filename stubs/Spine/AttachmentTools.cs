// Stand-in for spine-unity's AttachmentTools extensions (library not available here): attachments cloned or made onto atlas regions.
namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        /// <summary>A copy of the attachment showing another region.</summary>
        public static Attachment GetRemappedClone(this Attachment o, AtlasRegion atlasRegion, bool cloneMeshAsLinked, bool useOriginalRegionSize, float scale)
        {
            var clone = o.Copy();
            var region = clone as RegionAttachment;
            if (region != null) region.RendererObject = atlasRegion;
            return clone;
        }
    }

    public static class AttachmentRegionExtensions
    {
        /// <summary>A new region attachment showing the region.</summary>
        public static RegionAttachment ToRegionAttachment(this AtlasRegion region, string attachmentName, float scale)
        {
            return new RegionAttachment { RendererObject = region };
        }
    }
}
