// Stand-in for Unity's ML-Agents package: the agent, with only the members that src/ and the host
// call.
using UnityEngine;
using Unity.MLAgents.Actuators;

namespace Unity.MLAgents
{
    public class Agent : MonoBehaviour
    {
        private bool initialized;
        private float reward;
        internal bool decisionRequested;

        public int CompletedEpisodes { get; private set; }

        public virtual void Initialize()
        {
        }

        public virtual void OnEpisodeBegin()
        {
        }

        public virtual void OnActionReceived(ActionBuffers actions)
        {
        }

        /// <summary>
        /// Does nothing in this stub; the ML-Agents Agent's default Heuristic logs a warning.
        /// </summary>
        public virtual void Heuristic(in ActionBuffers actionsOut)
        {
        }

        public void AddReward(float increment)
        {
            reward += increment;
        }

        public float GetCumulativeReward()
        {
            return reward;
        }

        public void RequestDecision()
        {
            decisionRequested = true;
        }

        public void EndEpisode()
        {
            EndEpisode(false);
        }

        public void EpisodeInterrupted()
        {
            EndEpisode(true);
        }

        private void OnEnable()
        {
            Academy.Instance.Join(this);
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
        }

        private void EndEpisode(bool interrupted)
        {
            Academy.Instance.trainer?.EpisodeEnded(this, reward, interrupted);
            CompletedEpisodes++;
            reward = 0f;
            OnEpisodeBegin();
        }
    }
}
