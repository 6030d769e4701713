/*
 * Turns game values into sprite names: flags and emblems by country name or ID, piece and button
 * sprites by position category, and tendency icons by grade. A position maps to a category through
 * half-open ranges in enum order, and that category indexes the name arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SpriteNameMap
{
    private static Dictionary<string, string> FlagName = new Dictionary<string, string>
    {
        {"Thailand", "f02"},
        {"Indonesia", "f20"},
        {"Philippines", "f07"},
        {"Singapore", "f19"},
        {"Vietnam", "f17"},
        {"Bangladesh", "f16"},
        {"Myanmar", "f18"},
        {"Malaysia", "f01"},
        {"New Zealand", "f08"},
        {"Australia", "f03"},
    };

    public static string LargeFlag(string _countryName)
    {
        return "f05_l";
    }

    public static string Flag(string _countryName)
    {
        // Only the ten listed names are keys; any other name throws KeyNotFoundException.
        return FlagName[_countryName];
    }

    public static string LargeFlag(int _id)
    {
        return "f05_l";
    }

    public static string Flag(int _id)
    {
        // Pads to at least two digits: 7 gives "f07" and 123 gives "f123".
        return string.Format("f{0:00}", _id);
    }

    public static string Emblem(int _id)
    {
        return string.Format("e{0:00}", _id);
    }

    private static class PositionCatetory
    {
        public static readonly Position[,] CategoryBeginEnd = new Position[,]
        {
            { Position.LS, Position.SUB1 }, // STRIKER
            { Position.LDM, Position.LS }, // MIDFIELDER
            { Position.LB, Position.LDM }, // DEFENDER
            { Position.GK, Position.LB }, // KEEPER
            { Position.SUB1, Position.FR }, // SUB
            { Position.RES, Position.RES_END }, // RES
        };

        public static int Get(Position _pos)
        {
            for (int i = 0; i < CategoryBeginEnd.GetLength(0); ++i)
            {
                var begin = CategoryBeginEnd[i, 0];
                var end = CategoryBeginEnd[i, 1];
                // Ranges are half-open and tested in row order, so the first row with begin at or
                // below the position and end above it wins.
                if (begin <= _pos && _pos < end)
                {
                    return i; // index is category
                }
            }
            // When nothing matches, this returns the row count, 6; each name array has a seventh,
            // empty entry for that index.
            return CategoryBeginEnd.GetLength(0); // error
        }
    }

    private static string[] pieceBoxSpriteNameS = new[]
    {
        "red",
        "blue",
        "green",
        "yellow",
        "sub",
        "res",
        string.Empty,
    };

    public static string PieceBox(Position _pos)
    {
        int posCategory = PositionCatetory.Get(_pos);
        return pieceBoxSpriteNameS[posCategory];
    }

    public static string PieceBoxDisabled(Position _pos)
    {
        // A first-row position gives "red_d", and an unmatched position gives just "_d".
        return PieceBox(_pos) + "_d";
    }

    private static string[] positionButtonSpriteNameS = new[]
    {
        "pos_red",
        "pos_blue",
        "pos_green",
        "pos_yellow",
        "pos_sub",
        "pos_res",
        string.Empty,
    };

    public static string PositionButton(Position _pos)
    {
        int posCategory = PositionCatetory.Get(_pos);
        return positionButtonSpriteNameS[posCategory];
    }

    public static string PieceIconSmall(Position _pos)
    {
        // For example, a first-row position gives "playericon_red_s".
        return string.Format("playericon_{0}_s", PieceBox(_pos));
    }

    public static string PieceIconMedium(Position _pos)
    {
        return string.Format("playericon_{0}_m", PieceBox(_pos));
    }

    public static string PieceIconLarge(Position _pos)
    {
        return string.Format("playericon_{0}", PieceBox(_pos));
    }

    private static readonly string[] _TendencySpriteNameS = new string[]
    {
        string.Empty,
        "playericon_attack",
        "playericon_attack1",
        "playericon_defense",
        "playericon_defense1",
    };

    public static string Tendency(Constant.TENDENCY_GRADE _grade)
    {
        // Grades outside 0 to 4 log an error and return an empty string; grade 0 also maps to an
        // empty name.
        if ((int)_grade < 0 || _TendencySpriteNameS.Length <= (int)_grade)
        {
            Debug.LogError("Not available tendency");
            return string.Empty;
        }
        return _TendencySpriteNameS[(int)_grade];
    }
}
