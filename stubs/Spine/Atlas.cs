// Stand-in for spine-csharp's Atlas and AtlasRegion (library not available here): named texture regions, without textures.
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class AtlasRegion
    {
        public string name;
    }

    public class Atlas : IEnumerable<AtlasRegion>
    {
        private readonly List<AtlasRegion> regions = new List<AtlasRegion>();

        public Atlas(IEnumerable<AtlasRegion> regions) { this.regions.AddRange(regions); }

        /// <summary>The region with that name, or null.</summary>
        public AtlasRegion FindRegion(string name) { return regions.Find(r => r.name == name); }

        public IEnumerator<AtlasRegion> GetEnumerator() { return regions.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
