// Stand-in for the game-data library PgObjects (no registry serves it): the game objects and their
// lookups, read from the small made-up data set data.json embedded in this assembly. A key is the
// object's type letter followed by its game-data key; Get takes the game-data key.
using System.Text.Json;

namespace PgObjects;

public class PgSkill
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
    public int IconId { get; set; }
    public int MaxLevel { get; set; }
}

public class PgAbility
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
    public int IconId { get; set; }
    /// <summary>The game-data key of the skill.</summary>
    public string Skill { get; set; } = "";
    public int Level { get; set; }
}

public class PgRecipe
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
    public int IconId { get; set; }
    /// <summary>The game-data key of the skill.</summary>
    public string Skill { get; set; } = "";
    public int Level { get; set; }
    /// <summary>The keys of the NPCs, quests, items and effects that teach the recipe.</summary>
    public List<string> Sources { get; set; } = new();
}

public class PgItem
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
    public int IconId { get; set; }
    public bool IsFood { get; set; }
}

public class PgEffect
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
}

public class PgNpc
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
}

public class PgQuest
{
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
}

internal class GameData
{
    public static readonly GameData Current = JsonSerializer.Deserialize<GameData>(typeof(GameData).Assembly.GetManifestResourceStream("PgObjects.data.json")!)!;

    public List<PgSkill> Skills { get; set; } = new();
    public List<PgAbility> Abilities { get; set; } = new();
    public List<PgRecipe> Recipes { get; set; } = new();
    public List<PgItem> Items { get; set; } = new();
    public List<PgEffect> Effects { get; set; } = new();
    public List<PgNpc> Npcs { get; set; } = new();
    public List<PgQuest> Quests { get; set; } = new();
}

public static class SkillObjects
{
    public static List<PgSkill> All => GameData.Current.Skills;
    public static PgSkill Get(string key) => All.First(o => o.Key[1..] == key);
}

public static class AbilityObjects
{
    public static List<PgAbility> All => GameData.Current.Abilities;
    public static PgAbility Get(string key) => All.First(o => o.Key[1..] == key);
}

public static class RecipeObjects
{
    public static List<PgRecipe> All => GameData.Current.Recipes;
}

public static class ItemObjects
{
    public static List<PgItem> All => GameData.Current.Items;
    public static PgItem Get(string key) => All.First(o => o.Key[1..] == key);
}

public static class EffectObjects
{
    public static PgEffect? Get(string key) => GameData.Current.Effects.FirstOrDefault(o => o.Key[1..] == key);
}

public static class NpcObjects
{
    public static PgNpc Get(string key) => GameData.Current.Npcs.First(o => o.Key[1..] == key);
}

public static class QuestObjects
{
    public static PgQuest Get(string key) => GameData.Current.Quests.First(o => o.Key[1..] == key);
}
