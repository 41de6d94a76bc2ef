/*
 * Holds a selected-character string and a list of characters that starts empty.
 */
using PgObjects;
using System.Collections.Generic;
using System.Net.Http;

namespace PgCompletionist;

public class Settings
{
    public string? SelectedCharacter { get; set; }

    public List<Character> CharacterList { get; set; } = new();
}
