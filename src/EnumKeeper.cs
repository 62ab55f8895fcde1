using UnityEngine;

// Содержит в себе все enum структуры с типами используемых объектов

public enum BlockType
{
    WOOD,
    STONE,
    IRON,
    COAL,
    SULFUR,
    DIAMOND,
}

public enum BotType 
{
    NORMAL,
    AGRESSIVE,
    PANIC,
}
