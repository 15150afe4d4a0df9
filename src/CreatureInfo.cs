/*
 * Serializable creature description: CreateCreature dispatches on type, and the builders pass id
 * to the renderer and the whole record to the creature constructor.
 */
using PelbeLor.Library;
using System.Collections.Generic;

[System.Serializable]
public class CreatureInfo
{
    public CreatureType type;
    public int id;
    public ulong instanceId;
    public BigInteger health;
    public BigInteger attack;
    public BigInteger attackSpeed;
    public string onwerId;
    public bool isBot;
    public bool isPetWarEnemy;
    public int grade;
    public int level;
    public List<int> passiveIds;
    public List<int> passiveLevels;
}
