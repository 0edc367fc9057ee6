/*
 * Bundles a grid position, a name, a Spine instance and a flag.
 */
using IxneLix.Common;
using MatchGame.MatchEditor;

public class EdgesData
{
    public Pos m_pos;

    public string m_name;

    public SpineInstance m_spine;

    public bool m_flag;
}
