// Stand-in for Unity's ML-Agents package: the Academy, which steps the agents once per fixed update.
using System;
using System.Collections.Generic;
using UnityEngine;
using Unity.MLAgents.Actuators;

namespace Unity.MLAgents
{
    public class Academy
    {
        private static Academy instance;

        private readonly int scene = Engine.Scene;
        private readonly List<Agent> agents = new List<Agent>();
        private int stepCount;
        internal Trainer trainer;

        private Academy()
        {
            new GameObject("Academy").AddComponent<Stepper>();
        }

        /// <summary>
        /// Made on first use in each scene.
        /// </summary>
        public static Academy Instance
        {
            get
            {
                if (instance == null || instance.scene != Engine.Scene)
                {
                    instance = new Academy();
                }
                return instance;
            }
        }

        public event Action<int> AgentPreStep;

        public bool IsCommunicatorOn => trainer != null;

        internal void Join(Agent agent)
        {
            agents.Add(agent);
        }

        /// <summary>
        /// Each agent that asked for a decision gets a fresh action, from the trainer when one is
        /// connected and else from its Heuristic.
        /// </summary>
        private void Step()
        {
            AgentPreStep?.Invoke(stepCount);
            foreach (Agent agent in agents)
            {
                if (agent.decisionRequested)
                {
                    agent.decisionRequested = false;
                    ActionBuffers actions = new ActionBuffers(new int[1]);
                    if (trainer != null)
                    {
                        trainer.Decide(actions);
                    }
                    else
                    {
                        agent.Heuristic(actions);
                    }
                    agent.OnActionReceived(actions);
                }
            }
            stepCount++;
        }

        private class Stepper : MonoBehaviour
        {
            private void FixedUpdate()
            {
                Instance.Step();
            }
        }
    }
}
