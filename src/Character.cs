using System.Collections;
using System.Text.Json.Serialization;
using PgObjects;

namespace PgCompletionist;

/// <summary>
/// A character as its report gives it, which is what the settings save, and what it still misses
/// in the game data. The keys of game objects start with their type letter, the report's keys
/// don't.
/// </summary>
public class Character
{
    [JsonPropertyName("Character")]
    public string Name { get; set; } = "";
    public string ServerName { get; set; } = "";
    public string Race { get; set; } = "";
    public Dictionary<string, CharacterSkill> Skills { get; set; } = new();
    public Dictionary<string, int> RecipeCompletions { get; set; } = new();

    /// <summary>
    /// The names of the foods of the last Gourmand report; null before the first one.
    /// </summary>
    public List<string>? EatenFoods { get; set; }
    public DateTime? LastGourmandReportTime { get; set; }

    private CardList? missingSkills, nonMaxedSkills, missingAbilitiesList, missingRecipes, neverEatenFoods;

    private IEnumerable<(PgSkill Skill, CharacterSkill Known)> KnownSkills =>
        SkillObjects.All.Where(skill => Skills.ContainsKey(skill.Key[1..])).Select(skill => (skill, Skills[skill.Key[1..]]));

    [JsonIgnore]
    public CardList MissingSkills => missingSkills ??= new(SkillObjects.All
        .Where(skill => !Skills.ContainsKey(skill.Key[1..]))
        .Select(skill => new CardItem(skill.IconId, skill.Name)));
    [JsonIgnore]
    public bool HasMissingSkills => MissingSkills.Any();

    [JsonIgnore]
    public CardList NonMaxedSkills => nonMaxedSkills ??= new(KnownSkills
        .Where(pair => pair.Known.Level < pair.Skill.MaxLevel)
        .Select(pair => new NonMaxedSkill(pair.Skill.IconId, pair.Skill.Name, pair.Known.Level)));
    [JsonIgnore]
    public bool HasNonMaxedSkills => NonMaxedSkills.Any();

    /// <summary>
    /// For each skill of the report, the abilities up to its level that the report doesn't list.
    /// </summary>
    [JsonIgnore]
    public CardList MissingAbilitiesList => missingAbilitiesList ??= new(KnownSkills
        .Select(pair => new MissingAbilitiesBySkill(pair.Skill, new(AbilityObjects.All
            .Where(ability => ability.Skill == pair.Skill.Key[1..] && ability.Level <= pair.Known.Level && !pair.Known.Abilities.Contains(ability.Key[1..]))
            .Select(ability => new CardItem(ability.IconId, ability.Name)))))
        .Where(group => group.MissingAbilities.Any()));
    [JsonIgnore]
    public bool HasMissingAbilities => MissingAbilitiesList.Any();

    /// <summary>
    /// The recipes of the report's skills, up to their level, that the report hasn't completed.
    /// </summary>
    [JsonIgnore]
    public CardList MissingRecipes => missingRecipes ??= new(RecipeObjects.All
        .Where(recipe => Skills.TryGetValue(recipe.Skill, out CharacterSkill? known) && recipe.Level <= known.Level && !RecipeCompletions.ContainsKey(recipe.Key[1..]))
        .Select(recipe => new MissingRecipe(recipe.IconId, recipe.Name, string.Join(", ", recipe.Sources.Select(SourceName)))));
    [JsonIgnore]
    public bool HasMissingRecipes => MissingRecipes.Any();

    [JsonIgnore]
    public bool IsNeverEatenFoodKnown => EatenFoods != null;

    [JsonIgnore]
    public CardList NeverEatenFoods => neverEatenFoods ??= new(ItemObjects.All
        .Where(item => item.IsFood && EatenFoods?.Contains(item.Name) == false)
        .Select(item => new CardItem(item.IconId, item.Name)));

    /// <summary>
    /// Reads the foods listed after the "Foods Consumed:" line, one "  Name (TAGS): count" a line,
    /// the tags dropped. A text without that line changes nothing and gives false.
    /// </summary>
    public bool ReadGourmandReport(string text, DateTime lastModified)
    {
        string[] lines = text.Split('\n');
        int start = Array.FindIndex(lines, line => line.Trim() == "Foods Consumed:");
        if (start < 0)
            return false;
        EatenFoods = lines.Skip(start + 1)
            .Where(line => line.Contains(':'))
            .Select(line => line[..line.LastIndexOf(':')].Split(" (")[0].Trim())
            .ToList();
        LastGourmandReportTime = lastModified;
        neverEatenFoods = null;
        return true;
    }

    private static string? SourceName(string key) => key[0] switch
    {
        'n' => Tools.GetNpc(key).Name,
        'q' => Tools.GetQuest(key).Name,
        'i' => Tools.GetItem(key).Name,
        _ => Tools.GetEffect(key)?.Name,
    };
}

public class CharacterSkill
{
    public int Level { get; set; }
    public List<string> Abilities { get; set; } = new();
}

/// <summary>
/// A list of the character's card: it shows at most MaxShownItems items until it is expanded.
/// </summary>
public class CardList : IEnumerable<CardItem>
{
    public const int MaxShownItems = 5;

    private readonly List<CardItem> items;

    public CardList(IEnumerable<CardItem> items)
    {
        this.items = items.ToList();
        for (int i = 0; i < this.items.Count; i++)
            (this.items[i].List, this.items[i].Index) = (this, i);
    }

    public bool IsExpanded { get; set; }

    public int HiddenCount => IsExpanded ? 0 : Math.Max(0, items.Count - MaxShownItems);

    public IEnumerator<CardItem> GetEnumerator() => items.Take(items.Count - HiddenCount).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class CardItem(int iconId, string name)
{
    public int IconId => iconId;
    public string Name => name;

    internal CardList List = null!;
    internal int Index;

    /// <summary>
    /// True on the last shown item of a list that hides items.
    /// </summary>
    public bool HasMore => List.HiddenCount > 0 && Index == CardList.MaxShownItems - 1;

    public int HiddenCount => List.HiddenCount;

    public void Expand() => List.IsExpanded = true;
}

public class NonMaxedSkill(int iconId, string name, int level) : CardItem(iconId, name)
{
    public int Level => level;
}

public class MissingRecipe(int iconId, string name, string sources) : CardItem(iconId, name)
{
    public string Sources => sources;
}

public class MissingAbilitiesBySkill(PgSkill skill, CardList missingAbilities) : CardItem(skill.IconId, skill.Name)
{
    public int SkillIconId => IconId;
    public string SkillName => Name;
    public CardList MissingAbilities => missingAbilities;
}
