/*
 * Reacts to bullet hits on an obstacle. Every bullet that enters is removed. A Negative obstacle
 * resets the hit streak, while a Positive one loses one HP, adds score and streak, shows the
 * gained score at its position, and damages the boss on boss levels. When the last obstacle of a
 * level breaks, the next level loads, or the run ends after the final level.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public ObstacleType type;
    public int HP = 1;

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Bullet>() == null)
        {
            return;
        }
        Destroy(other.gameObject);

        // A Negative obstacle only breaks the streak; it is never destroyed.
        if (type == ObstacleType.Negative)
        {
            Singleton<PlayerController>.Instance.ClearShootCount();
            return;
        }

        GameManager gameManager = Singleton<GameManager>.Instance;
        HP--;
        int score = gameManager.currentScore;
        gameManager.AddScore();
        Singleton<UIManager>.Instance.UpdateAddScore(transform.position, gameManager.currentScore - score);
        Singleton<PlayerController>.Instance.AddShootCount();
        // Boss levels are at index 4, 9 and so on; with six levels that is only index 4.
        if (gameManager.levelIndex % 5 == 4)
        {
            gameManager.ReduceBossHp();
        }
        if (HP > 0)
        {
            return;
        }

        Destroy(gameObject);
        gameManager.ReduceObstacleCount();
        if (gameManager.ObstacleCount == 0)
        {
            // After the last level the run ends; GameOver removes the level itself.
            if (gameManager.levelIndex + 1 < gameManager.Levels.Length)
            {
                gameManager.currentLevel.DestroySelf();
                gameManager.levelIndex++;
                gameManager.LoadLevel(gameManager.levelIndex);
            }
            else
            {
                gameManager.GameOver();
            }
        }
    }
}
