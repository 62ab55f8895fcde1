using UnityEngine;

/// <summary>
/// The world's inventory and placed blocks, kept static for SaveLoad, and the music of day and night.
/// </summary>
public class LandscapeSystem : MonoBehaviour
{
    // Block counts by block index; SaveLoad keeps indices 0–8.
    public static int[] amountBlocks;

    // Index of the last placed block, -1 while none is placed.
    public static int saveCur;
    public static int[] saveNumBlock;
    public static Vector3[] posBlocks;

    public int numBlock;

    public AudioSource music;
    // 0 - night, 1 - day
    public AudioClip[] clips;

    void Awake()
    {
        // Every loaded world starts empty; SaveLoad.Start then restores a save.
        amountBlocks = new int[9];
        saveCur = -1;
        saveNumBlock = new int[1000];
        posBlocks = new Vector3[1000];
    }

    public void ChoiceMusic(int num)
    {
        music.clip = clips[num];
        music.Play();
    }
}
