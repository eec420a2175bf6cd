/*
 * Referees a two-player match between two Stage agents on every physics step. It reads flags that
 * each Stage sets during play (added, isCleared, gameOver, unActionCnt), turns them into rewards,
 * and clears them so the same event is not rewarded twice. Line clears on one side are sent to the
 * opponent as rising rows. The episode ends for both agents on a timeout or when either board tops
 * out.
 */
using UnityEngine;
using Unity.MLAgents;

public class EnvController : MonoBehaviour
{
    public Stage Agent_A;
    public Stage Agent_B;

    public int maxEnvironmentSteps;
    private int resetTimer;

    public float agnetA_reward;
    public float agnetB_reward;

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        resetTimer += 1;
        // A maxEnvironmentSteps of zero or less turns off the timeout.
        if (resetTimer > maxEnvironmentSteps && maxEnvironmentSteps > 0)
        {
            Agent_A.EpisodeInterrupted();
            Agent_B.EpisodeInterrupted();
            Agent_A.ResetScene();
            Agent_B.ResetScene();
            Agent_A.gameOver = false;
            Agent_B.gameOver = false;
            resetTimer = 0;
        }

        if (Agent_A.added)
        {
            // A piece has just locked, so the reward is scaled by the height gap. For example, if
            // A is at 3 and B at 7, the gap is 4, times 1/(3+1) gives 1, times 0.1 gives 0.1; with
            // the heights swapped it gives -0.1.
            agnetA_reward = Agent_B.tileHeight - Agent_A.tileHeight;
            if (agnetA_reward >= 0)
            {
                agnetA_reward *= (1f / (Agent_A.tileHeight + 1.0f));
            }
            else
            {
                agnetA_reward *= (1f / (Agent_B.tileHeight + 1.0f));
            }
            agnetA_reward *= 0.1f;
            
            Agent_A.AddReward(agnetA_reward);
            Agent_A.added = false;
            Agent_A.unActionCnt = 0;
        }
        if (Agent_B.added)
        {
            agnetB_reward = Agent_A.tileHeight - Agent_B.tileHeight;
            if (agnetB_reward >= 0)
            {
                agnetB_reward *= (1f / (Agent_B.tileHeight + 1.0f));
            }
            else
            {
                agnetB_reward *= (1f / (Agent_A.tileHeight + 1.0f));
            }
            agnetB_reward *= 0.1f;
            Agent_B.AddReward(agnetB_reward);
            Agent_B.added = false;
            Agent_B.unActionCnt = 0;
        }

        // unActionCnt grows by 0.1 per left, right or rotate and resets only when a piece locks.
        // Above 0.7 it costs its square times 0.1 every step, so 0.8 costs 0.064 per step.
        if (Agent_A.unActionCnt > 0.7f)
        {
            Agent_A.AddReward(Agent_A.unActionCnt * Agent_A.unActionCnt * -0.1f);
        }
        if (Agent_B.unActionCnt > 0.7f)
        {
            Agent_B.AddReward(Agent_B.unActionCnt * Agent_B.unActionCnt * -0.1f);
        }

        if (Agent_A.isCleared > 0)
        {
            Agent_A.AddReward(0.2f);
            // The clearer's line count becomes the same number of rows pushed up from under the
            // opponent's stack.
            Agent_B.CreateBlocks(Agent_A.isCleared);
            Agent_A.isCleared = 0;
        }
        if (Agent_B.isCleared > 0)
        {
            Agent_B.AddReward(0.2f);
            Agent_A.CreateBlocks(Agent_B.isCleared);
            Agent_B.isCleared = 0;
        }


        // If both boards top out in the same step, both branches run and each agent's rewards
        // cancel to zero.
        if (Agent_A.gameOver || Agent_B.gameOver)
        {
            if(Agent_A.gameOver)
            {
                Agent_A.AddReward(-1f);
                Agent_B.AddReward(1f);
            }
            if (Agent_B.gameOver)
            {
                Agent_A.AddReward(1f);
                Agent_B.AddReward(-1f);
            }
            
            Agent_A.EndEpisode();
            Agent_B.EndEpisode();

            Agent_A.ResetScene();
            Agent_B.ResetScene();
            Agent_A.gameOver = false;
            Agent_B.gameOver = false;
            resetTimer = 0;
        }
    }
}
