// Stand-in for the trainer program that drives ML-Agents training: once connected, it chooses
// each action at random and prints each ended episode.
using System;
using UnityEngine;
using Unity.MLAgents;
using Unity.MLAgents.Actuators;

public class Trainer
{
    // Stage's actions: left, right, down, rotate and hard drop, the branch size that a scene's
    // Behavior Parameters would give.
    private const int BranchSize = 5;

    public void Connect()
    {
        Academy.Instance.trainer = this;
    }

    internal void Decide(ActionBuffers actions)
    {
        ActionSegment<int> discreteActions = actions.DiscreteActions;
        discreteActions[0] = UnityEngine.Random.Range(0, BranchSize);
    }

    internal void EpisodeEnded(Agent agent, float reward, bool interrupted)
    {
        Console.WriteLine($"{agent.name}: reward {reward:0.000}, {(interrupted ? "interrupted" : "ended")}");
    }
}
