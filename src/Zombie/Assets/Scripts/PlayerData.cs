/*
 * Defines a ScriptableObject asset, made from the Player/Player Data menu, storing a player's
 * name, skills, maximum HP and bullet prefab behind read-only properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New Player", menuName = "Player/Player Data")]
public class PlayerData : ScriptableObject
{
    [SerializeField]
    private string name = "New Player Name";
    public string _name => name;
    [SerializeField]
    private SkillData[] playerSkills = new SkillData[0];
    public SkillData[] _playerSkills => playerSkills;
    [SerializeField]
    private int hpMax = 50;
    public int _hpMax => hpMax;
    [SerializeField]
    private GameObject BulletPrefab;
    public GameObject _bulletPrefab => BulletPrefab;
}
