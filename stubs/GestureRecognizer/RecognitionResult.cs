// Stands in for the GestureRecognizer asset's recognition result: the matched gesture pattern, or Empty.
using UnityEngine;

namespace GestureRecognizer
{
    public class GesturePattern : ScriptableObject
    {
    }

    public class RecognitionResult
    {
        /// <summary>The result when nothing was recognized.</summary>
        public static readonly RecognitionResult Empty = new RecognitionResult(null, 0f);

        public GesturePattern gesture;

        public RecognitionResult(GesturePattern gesture, float score)
        {
            this.gesture = gesture;
        }
    }
}
