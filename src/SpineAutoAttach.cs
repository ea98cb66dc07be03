/*
 * Replaces the attachments on a Spine skeleton's slots with regions from a skin atlas loaded from
 * Resources, matching each region to a slot by the part of its name after the last underscore.
 * Start hooks UpdateRendererAttach to the renderer's rebuild event and, unless a skin is forced,
 * to SkinManager's skin change. Two lists carry slots between applications, so that parts the new
 * skin lacks are overwritten rather than left showing old art.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
using Spine;
using Object = UnityEngine.Object;
using Spine.Unity.AttachmentTools;
using DG.Tweening;

public class SpineAutoAttach : MonoBehaviour
{
    public bool autoUpdate = true;
    private bool inheritProperties = true;
    [HideInInspector]
    public SkinConfig forceSetSkin;

    private SkeletonRenderer skeletonRenderer;

    List<Slot> List_ColorSlots = new List<Slot>();
    List<Slot> List_LastSlots = new List<Slot>();
    SpineAtlasAsset currentAtlasAsset;
    
    void Start()
    {
        skeletonRenderer = GetComponent<SkeletonRenderer>();        
        skeletonRenderer.OnRebuild += this.UpdateRendererAttach;
        OnSkinChange();
        if (autoUpdate && SkinManager.Instance != null && forceSetSkin == null)
        {
            SkinManager.Instance.OnUseSkinChange += OnSkinChange;
        }
    }

    private void OnDestroy()
    {
        // This uses the same condition as Start, so only a subscription that was actually made is
        // removed.
        if (autoUpdate && SkinManager.Instance != null && forceSetSkin == null)
        {
            SkinManager.Instance.OnUseSkinChange -= OnSkinChange;
        }
    }

    public void OnSkinChange()
    {
        if (SkinManager.Instance == null)
            return;

        // The forced skin's key wins over SkinManager's skin in use; for example, key K loads
        // Skin/K_Atlas.
        currentAtlasAsset = Resources.Load<SpineAtlasAsset>("Skin/" + (forceSetSkin == null ? SkinManager.Instance.UseSkin : forceSetSkin.Key) + "_Atlas");

        // If the skeleton is not valid yet, the atlas is applied later through the OnRebuild hook.
        if (skeletonRenderer.valid)
            this.UpdateRendererAttach(skeletonRenderer);
    }

    private void InitDefaultSkinData()
    {
        if (SkinManager.Instance == null)
            return;
        //获取默认Skin下全部SlotKeys
        Atlas defaultAtlas = Resources.Load<SpineAtlasAsset>("Skin/cloth01_Atlas").GetAtlas();
        foreach (AtlasRegion atlasRegion in defaultAtlas)
        {
            // A region named cloth01_hat maps to slot hat; a name with no underscore uses the
            // whole name.
            string slotName = atlasRegion.name.Substring(atlasRegion.name.LastIndexOf('_') + 1);
            Slot slot = skeletonRenderer.Skeleton.FindSlot(slotName);
            if (slot != null)
                List_ColorSlots.Add(slot);
        }
    }
    private void UpdateRendererAttach(SkeletonRenderer skeletonRenderer)
    {
        if (List_ColorSlots.Count <= 0)
        {
            InitDefaultSkinData();
        }
        if (currentAtlasAsset == null)
            return;
        if (List_ColorSlots.Count > 0)
        {
            // The last skin's slots become filler candidates, and each is dropped from that list
            // as this atlas reassigns it.
            List_LastSlots.AddRange(List_ColorSlots);
            List_ColorSlots.Clear();
        }
        var atlas = currentAtlasAsset.GetAtlas();
        float scale = skeletonRenderer.skeletonDataAsset.scale;
        
        AtlasRegion blockRegion = atlas.FindRegion("clothes000");
        
        foreach (var region in atlas)
        {
            var slotName = region.name.Substring(region.name.LastIndexOf('_') + 1);
            var slot = skeletonRenderer.Skeleton.FindSlot(slotName);

            if (slot == null)
            {
                // The filler region has no slot of its own, so its miss is not logged.
                if(region.name != "clothes000")
                    Debug.LogError("No Slot: " + region.name + "===" + slotName);
                continue;
            }

            var attachment = slot.Attachment;
            if(region == null)
            {
                slot.Attachment = null;
                continue;
            }
            // Cloning the existing attachment keeps its placement on the slot; when the slot has
            // none, a plain region attachment is built.
            if (inheritProperties && attachment != null)
            {
                slot.Attachment = attachment.GetRemappedClone(region, true, true, scale);
            }
            else
            {
                slot.Attachment = region.ToRegionAttachment(region.name, scale);
            }
            List_ColorSlots.Add(slot);
            List_LastSlots.Remove(slot);
        }
        // Slots that the previous skin or default set used but this atlas did not touch get the
        // filler region, so old art does not remain visible; a slot showing nothing stays empty.
        if(List_LastSlots.Count > 0)
        {
            List_LastSlots.ForEach(x => {
                x.Attachment = x.Attachment?.GetRemappedClone(blockRegion, true, true, scale);
            });
            // Filled slots are tracked again so that the next skin change can overwrite them too.
            List_ColorSlots.AddRange(List_LastSlots);
            List_LastSlots.Clear();
        }
    }
    [ContextMenu("Test Force")]
    void TestForce()
    {
        // This editor test hook needs forceSetSkin set, and it must run after Start has fetched
        // the renderer.
        currentAtlasAsset = Resources.Load<SpineAtlasAsset>("Skin/" + forceSetSkin.Key + "_Atlas");
        UpdateRendererAttach(skeletonRenderer);
    }
}
