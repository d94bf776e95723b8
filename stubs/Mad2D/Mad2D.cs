// Stand-in for the Mad2D asset's namespace: the game's files only import it.
namespace Mad2D
{
}
