/*
 * Makes a world block breakable. RegisterHit lowers its health and a health slider; when health
 * runs out it destroys the block and credits resources and mission progress through
 * ChangeAmountBlocks. A Heal invoked two seconds after each accepted hit restores full health.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockManager : MonoBehaviour {

    float healthCube = 6;
    public Slider healthUI;
    public int blockID;

    float lastHitTime;
    float hitTimeHold = 0.5f;

    public BlockType blockType;

    public void RegisterHit(float damageHit)
    {
        // Hits closer together than 0.5 s are ignored; only a hit that is taken restarts that time.
        if (lastHitTime + hitTimeHold < Time.time)
        {
            lastHitTime = Time.time;
            healthUI.gameObject.SetActive(true);
            healthCube = healthCube - (damageHit + 1);
            // Cancels the pending Heal, so the two-second restore counts from the latest accepted
            // hit.
            CancelInvoke();
            if (healthCube > 0)
            {
                // Health starts at 6 and a hit removes damageHit + 1; 0.167 is about 1/6 of the
                // slider per point. Example: damageHit 2 removes 3 health and 0.501 of the bar, so
                // two such hits break the block.
                healthUI.value -= 0.167f * (damageHit + 1);
            }
            else
            {
                healthUI.value -= 0.167f * (damageHit + 1);
                // Destroy takes effect at the end of the frame, so the calls below still run on
                // this object.
                Destroy(gameObject);
                ChangeAmountBlocks();
                Heal();
            }
            Invoke("Heal", 2f);
        }
    }

    public void ChangeAmountBlocks()
    {
        switch (blockType)
        {
            // Wood counts toward missions 0, 3 and 7 and gives two blocks, while the other types
            // give one. MissionAction ignores any id that is not the current mission, and slot 5
            // gets nothing here.
            case BlockType.WOOD:
                MissionManager.Instance.MissionAction(0);
                MissionManager.Instance.MissionAction(3);
                MissionManager.Instance.MissionAction(7);
                LandscapeSystem.amountBlocks[0] += 2;
                break;
            case BlockType.STONE:
                LandscapeSystem.amountBlocks[1]++;
                break;
            case BlockType.IRON:
                MissionManager.Instance.MissionAction(1);
                LandscapeSystem.amountBlocks[2]++;
                break;
            case BlockType.COAL:
                LandscapeSystem.amountBlocks[3]++;
                break;
            case BlockType.SULFUR:
                LandscapeSystem.amountBlocks[4]++;
                break;
            case BlockType.DIAMOND:
                LandscapeSystem.amountBlocks[6]++;
                break;
            default:
                break;
        }
    }

    void Heal()
    {
        healthUI.gameObject.SetActive(false);
        healthCube = 6;
        healthUI.value = 1f;
    }
}
