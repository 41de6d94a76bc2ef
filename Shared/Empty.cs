namespace PgCompletionist.Shared;

/// <summary>
/// Marks the assembly that the Router searches besides the program's own.
/// </summary>
public class Empty
{
}
