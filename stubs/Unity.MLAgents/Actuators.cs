// Stand-in for Unity's ML-Agents package: action buffers, and the Sensors namespace that src/
// imports.
namespace Unity.MLAgents.Actuators
{
    public readonly struct ActionBuffers
    {
        public ActionBuffers(int[] discreteActions)
        {
            DiscreteActions = new ActionSegment<int>(discreteActions);
        }

        public ActionSegment<int> DiscreteActions { get; }
    }

    public readonly struct ActionSegment<T> where T : struct
    {
        private readonly T[] array;

        public ActionSegment(T[] array)
        {
            this.array = array;
        }

        public T this[int index]
        {
            get => array[index];
            set => array[index] = value;
        }
    }
}

namespace Unity.MLAgents.Sensors
{
    // Nothing here is called; a type keeps the namespace in the assembly.
    public class VectorSensor
    {
    }
}
