/*
 * The tips shown on the update screen, in the player's language: slot 0 at start, slot 1 during the
 * install, the rest drawn at random afterwards (UIUpdateInfoPanel).
 */
using System.Collections.Generic;

public class UpdateLocalizationData
{
    public List<string> texts = new List<string>();
}
