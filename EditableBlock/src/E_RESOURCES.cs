/// <summary>
/// Four scene entries in order; E_MAX, value 4, equals their count.
/// </summary>
public enum E_RESOURCES
{
    E_0_LOADINGSCENE,
    E_1_MENUSCENE,
    E_2_EDITORSCENE,
    E_3_GAMESCENE,
    E_MAX
}
