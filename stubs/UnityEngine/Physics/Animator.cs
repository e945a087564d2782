// Stand-in for UnityEngine.Animator: animates nothing; keeps its parameters and layer weights.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        // No state machine consumes triggers here, so a trigger stays set once set.
        public void SetTrigger(string name)
        {
            _bools[name] = true;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _layerWeights[layerIndex] = weight;
        }
    }
}
