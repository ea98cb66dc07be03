// Stand-in for spine-unity's AttachmentTools extensions (library not available here): attachments cloned or made onto atlas regions.
namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        /// <summary>A copy of the attachment showing another region; unless useOriginalRegionSize, sized to the region times scale.</summary>
        public static Attachment GetRemappedClone(this Attachment o, AtlasRegion atlasRegion, bool cloneMeshAsLinked = true, bool useOriginalRegionSize = false, float scale = 0.01f)
        {
            var clone = o.Copy();
            var region = clone as RegionAttachment;
            if (region != null)
            {
                region.RendererObject = atlasRegion;
                if (!useOriginalRegionSize && atlasRegion != null)
                {
                    region.Width = atlasRegion.width * scale;
                    region.Height = atlasRegion.height * scale;
                }
            }
            return clone;
        }
    }

    public static class AttachmentRegionExtensions
    {
        /// <summary>A new region attachment showing the region, sized to it times scale.</summary>
        public static RegionAttachment ToRegionAttachment(this AtlasRegion region, string attachmentName, float scale = 0.01f, float rotation = 0f)
        {
            return new RegionAttachment(attachmentName)
            {
                RendererObject = region,
                Width = region.width * scale,
                Height = region.height * scale,
            };
        }
    }
}
