// Stand-in for iTweenCustom, the game's renamed copy of the iTween plug-in: the same tweens, enums and Hash as iTween.
public partial class iTweenCustom : iTween
{
}
