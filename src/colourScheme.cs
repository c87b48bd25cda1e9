using UnityEngine;

/// <summary>
/// Both arrays are indexed by team, so they must keep the same length and order. Each unplayed
/// colour is its team colour at half strength, since 0.5019608 is 128/255.
/// </summary>
public class colourScheme
{
    // MultiPlayer colours for how each team colours the words once they have been found//
    public static readonly Color[] mp_team_colours = new Color[]{ new Color(1.0f, 0.0f, 0.0f, 1.0f)       // RED
                                                                , new Color(0.0f, 1.0f, 0.0f, 1.0f)       // GREEN
                                                                , new Color(0.0f, 0.0f, 1.0f, 1.0f)       // BLUE
                                                                , new Color(1.0f, 1.0f, 0.0f, 1.0f)       // YELLOW
                                                                , new Color(1.0f, 0.0f, 1.0f, 1.0f)};     // PURPLE

    // Multiplayer colours for how each team colours the word hints when first printed on the board //
    public static readonly Color[] mp_level_tile_colours_unplayed = new Color[]{ new Color(0.5019608f, 0.0f, 0.0f, 1.0f)              // RED
                                                                               , new Color(0.0f, 0.5019608f, 0.0f, 1.0f)            // GREEN
                                                                               , new Color(0.0f, 0.0f, 0.5019608f, 1.0f)            // BLUE
                                                                               , new Color(0.5019608f, 0.5019608f, 0.0f, 1.0f)      // YELLOW
                                                                               , new Color(0.5019608f, 0.0f, 0.5019608f, 1.0f) };   // PURPLE
}
