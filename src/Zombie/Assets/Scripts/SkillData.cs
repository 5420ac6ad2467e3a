/*
 * Defines a ScriptableObject asset, made from the Player/Skills menu, storing a skill's name, icon
 * prefab and cooldown behind read-only properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Player Skill", menuName = "Player/Skills")]
public class SkillData : ScriptableObject
{
    [SerializeField]
    private string name = "New Skill Name";
    public string _name => name;
    [SerializeField]
    private GameObject IconPrefab;
    public GameObject _icon => IconPrefab;
    [SerializeField]
    private float coolDown = 2f;
    public float _coolDown => coolDown;
}
