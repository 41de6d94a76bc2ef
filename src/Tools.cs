/*
 * Looks up game objects by key, dropping the key's first character before querying the matching
 * PgObjects collection.
 */
using PgObjects;

namespace PgCompletionist;

public static class Tools
{
    public static PgSkill GetSkill(string key)
    {
        // For example, key "Xabc" queries "abc". An empty key makes Substring(1) throw, so keys
        // need at least one character.
        return SkillObjects.Get(key.Substring(1));
    }

    public static PgAbility GetAbility(string key)
    {
        return AbilityObjects.Get(key.Substring(1));
    }

    public static PgItem GetItem(string key)
    {
        return ItemObjects.Get(key.Substring(1));
    }

    public static PgEffect? GetEffect(string key)
    {
        return EffectObjects.Get(key.Substring(1));
    }

    public static PgNpc GetNpc(string key)
    {
        return NpcObjects.Get(key.Substring(1));
    }

    public static PgQuest GetQuest(string key)
    {
        return QuestObjects.Get(key.Substring(1));
    }
}
