/*
 * Holds static lookup tables that map each Position to a local coordinate and a short label, for
 * four layouts: the main field, PVE, selection and the formation tap view. The static constructor
 * fills all four tables on first use of the class. It then recomputes the main-field coordinates
 * for GK through RS from a grid formula, replacing the vectors passed to Add. Bench and reserve
 * entries keep a zero vector in every table. PositionName reads labels from the main table, and
 * NormalizeFieldPos scales a point by a fixed field size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the static constructor builds the tables once, before any member is
/// first used.
/// </summary>
public class PlayerFieldPosition {
    /// <summary>
    /// Main field layout: it is the only table with SUB_OUT, and the only one that PositionName and
    /// the grid formula in the static constructor use. Once the constructor has run, its outfield
    /// coordinates come from that formula, not from the literals passed to Add.
    /// </summary>
    public static Dictionary<Position, FieldPositionData> dictFieldPosition = new Dictionary<Position, FieldPositionData>();
    /// <summary>
    /// PVE layout: columns are 40 apart, with x from -80 to 80. Rows sit at y -65, -20, 25 and 70,
    /// strikers at 105 and the goalkeeper at -105, all at z -1.
    /// </summary>
    public static Dictionary<Position, FieldPositionData> dictPVEFieldPosition = new Dictionary<Position, FieldPositionData>();
	/// <summary>
	/// Selection layout: the same shape as the PVE table but wider. Columns are 47.5 apart from -95
	/// to 95, rows sit at -65, -20, 25 and 70, strikers at 115 and the goalkeeper at -110.
	/// </summary>
	public static Dictionary<Position, FieldPositionData> dictSelectPosition = new Dictionary<Position, FieldPositionData>();
	/// <summary>
	/// Formation tap layout: a compressed grid with columns 20 apart from -40 to 40 and rows 20
	/// apart from -30 to 30, the goalkeeper at y -50 and strikers at 50.
	/// </summary>
	public static Dictionary<Position, FieldPositionData> dictFormationTapPosition = new Dictionary<Position, FieldPositionData>();
    /// <summary>
    /// Divisor for NormalizeFieldPos. Both parts are non-zero, so a finite input always gives a
    /// finite result; for example, (126.5, 141) maps to (0.5, 0.5).
    /// </summary>
    static Vector2 orgFieldSize = new Vector2(253, 282);

    /// <summary>
    /// Each Add throws ArgumentException if the key is already present. A repeated Position in any
    /// block makes the type initializer fail, and every later use of the class then throws
    /// TypeInitializationException. The recompute loop at the end reads entries through the
    /// indexer, so it must run after all main-table entries exist.
    /// </summary>
    static PlayerFieldPosition() {
        // Bench, reserve and substitute slots carry a zero vector here and in the other three
        // tables; they get a label but no field coordinate.
        dictFieldPosition.Add(Position.FR, 		new FieldPositionData(new Vector3(0, 0, 0), "FR")); // Field Reserve
        dictFieldPosition.Add(Position.RES, 	new FieldPositionData(new Vector3(0, 0, 0), "RES"));
        dictFieldPosition.Add(Position.SUB1, 	new FieldPositionData(new Vector3(0, 0, 0), "S1"));
        dictFieldPosition.Add(Position.SUB2, 	new FieldPositionData(new Vector3(0, 0, 0), "S2"));
        dictFieldPosition.Add(Position.SUB3, 	new FieldPositionData(new Vector3(0, 0, 0), "S3"));
        dictFieldPosition.Add(Position.SUB4, 	new FieldPositionData(new Vector3(0, 0, 0), "S4"));
        dictFieldPosition.Add(Position.SUB5, 	new FieldPositionData(new Vector3(0, 0, 0), "S5"));
        dictFieldPosition.Add(Position.SUB6, 	new FieldPositionData(new Vector3(0, 0, 0), "S6"));
        dictFieldPosition.Add(Position.SUB7, 	new FieldPositionData(new Vector3(0, 0, 0), "S7"));
        // SUB_OUT exists in this table only. Looking it up in the other three tables with the
        // indexer throws KeyNotFoundException, while TryGetValue returns false.
        dictFieldPosition.Add(Position.SUB_OUT, new FieldPositionData(new Vector3(0, 0, 0), "OUT"));      
        
        // iniSubPosition replaces these literal vectors for GK through RS at the end of the
        // constructor, so moving a main-field position means changing that formula, not these
        // values.
        dictFieldPosition.Add(Position.GK, 		new FieldPositionData(new Vector3(0, -105, -10), "GK"));

        dictFieldPosition.Add(Position.LB, 		new FieldPositionData(new Vector3(-100, -60, -10), "DL")); 

        // Several positions share a label (LCB, CB and RCB are all "DC"), so a label does not
        // identify a single Position.
        dictFieldPosition.Add(Position.LCB, 	new FieldPositionData(new Vector3(-50, -60, -10), "DC"));
        dictFieldPosition.Add(Position.CB,      new FieldPositionData(new Vector3(0, -60, -10), "DC"));
        dictFieldPosition.Add(Position.RCB,     new FieldPositionData(new Vector3(50, -60, -10), "DC"));

        dictFieldPosition.Add(Position.RB, 		new FieldPositionData(new Vector3(100, -60, -10), "DR"));

        dictFieldPosition.Add(Position.LDM, 	new FieldPositionData(new Vector3(-100, -18, -10), "DML"));

        dictFieldPosition.Add(Position.LCDM, 	new FieldPositionData(new Vector3(-50, -18, -10), "DMC"));
        dictFieldPosition.Add(Position.CDM, 	new FieldPositionData(new Vector3(0, -18, -10), "DMC"));
        dictFieldPosition.Add(Position.RCDM, 	new FieldPositionData(new Vector3(50, -18, -10), "DMC"));

        dictFieldPosition.Add(Position.RDM, 	new FieldPositionData(new Vector3(100, -18, -10), "DMR"));

        dictFieldPosition.Add(Position.LM, 		new FieldPositionData(new Vector3(-100, 25, -10), "ML"));

        dictFieldPosition.Add(Position.LCM, 	new FieldPositionData(new Vector3(-50, 25, -10), "MC"));
        dictFieldPosition.Add(Position.CM, 		new FieldPositionData(new Vector3(0, 25, -10), "MC"));
        dictFieldPosition.Add(Position.RCM, 	new FieldPositionData(new Vector3(50, 25, -10), "MC"));

        dictFieldPosition.Add(Position.RM, 		new FieldPositionData(new Vector3(100, 25, -10), "MR"));

        dictFieldPosition.Add(Position.LAM, 	new FieldPositionData(new Vector3(-100, 66, -10), "AML"));

        dictFieldPosition.Add(Position.LCAM, 	new FieldPositionData(new Vector3(-50, 66, -10), "AMC"));
        dictFieldPosition.Add(Position.CAM, 	new FieldPositionData(new Vector3(0, 66, -10), "AMC"));
        dictFieldPosition.Add(Position.RCAM, 	new FieldPositionData(new Vector3(50, 66, -10), "AMC"));

        dictFieldPosition.Add(Position.RAM, 	new FieldPositionData(new Vector3(100, 66, -10), "AMR"));

        dictFieldPosition.Add(Position.LS, 		new FieldPositionData(new Vector3(-50, 110, -10), "ST"));
        dictFieldPosition.Add(Position.ST, 		new FieldPositionData(new Vector3(0, 110, -10), "ST"));
        dictFieldPosition.Add(Position.RS, 		new FieldPositionData(new Vector3(50, 110, -10), "ST"));


        // The PVE table repeats the bench entries but has no SUB_OUT.
        dictPVEFieldPosition.Add(Position.FR, 		new FieldPositionData(new Vector3(0, 0, 0), "FR")); // Field Reserve
        dictPVEFieldPosition.Add(Position.RES, 		new FieldPositionData(new Vector3(0, 0, 0), "RES"));
        dictPVEFieldPosition.Add(Position.SUB1, 	new FieldPositionData(new Vector3(0, 0, 0), "S1"));
        dictPVEFieldPosition.Add(Position.SUB2, 	new FieldPositionData(new Vector3(0, 0, 0), "S2"));
        dictPVEFieldPosition.Add(Position.SUB3, 	new FieldPositionData(new Vector3(0, 0, 0), "S3"));
        dictPVEFieldPosition.Add(Position.SUB4, 	new FieldPositionData(new Vector3(0, 0, 0), "S4"));
        dictPVEFieldPosition.Add(Position.SUB5, 	new FieldPositionData(new Vector3(0, 0, 0), "S5"));
        dictPVEFieldPosition.Add(Position.SUB6, 	new FieldPositionData(new Vector3(0, 0, 0), "S6"));
        dictPVEFieldPosition.Add(Position.SUB7, 	new FieldPositionData(new Vector3(0, 0, 0), "S7"));      
        
        // These PVE coordinates are kept as written, and they use z -1 where the main table's
        // literals use -10.
        dictPVEFieldPosition.Add(Position.GK, 		new FieldPositionData(new Vector3(0, -105, -1), "GK"));
        dictPVEFieldPosition.Add(Position.LB, 		new FieldPositionData(new Vector3(-80, -65, -1), "DL"));
        dictPVEFieldPosition.Add(Position.LCB, 		new FieldPositionData(new Vector3(-40, -65, -1), "DC"));
        dictPVEFieldPosition.Add(Position.CB, 		new FieldPositionData(new Vector3(0, -65, -1), "DC"));

        dictPVEFieldPosition.Add(Position.RCB, 		new FieldPositionData(new Vector3(40, -65, -1), "DC"));
        dictPVEFieldPosition.Add(Position.RB, 		new FieldPositionData(new Vector3(80, -65, -1), "DR"));
        dictPVEFieldPosition.Add(Position.LDM, 		new FieldPositionData(new Vector3(-80, -20, -1), "DML"));
        dictPVEFieldPosition.Add(Position.LCDM, 	new FieldPositionData(new Vector3(-40, -20, -1), "DMC"));
        dictPVEFieldPosition.Add(Position.CDM, 		new FieldPositionData(new Vector3(0, -20, -1), "DMC"));
        dictPVEFieldPosition.Add(Position.RCDM, 	new FieldPositionData(new Vector3(40, -20, -1), "DMC"));
        dictPVEFieldPosition.Add(Position.RDM, 		new FieldPositionData(new Vector3(80, -20, -1), "DMR"));
        dictPVEFieldPosition.Add(Position.LM, 		new FieldPositionData(new Vector3(-80, 25, -1), "ML"));
        dictPVEFieldPosition.Add(Position.LCM, 		new FieldPositionData(new Vector3(-40, 25, -1), "MC"));
        dictPVEFieldPosition.Add(Position.CM, 		new FieldPositionData(new Vector3(0, 25, -1), "MC"));
        dictPVEFieldPosition.Add(Position.RCM, 		new FieldPositionData(new Vector3(40, 25, -1), "MC"));
        dictPVEFieldPosition.Add(Position.RM, 		new FieldPositionData(new Vector3(80, 25, -1), "MR"));
        dictPVEFieldPosition.Add(Position.LAM, 		new FieldPositionData(new Vector3(-80, 70, -1), "AML"));
        dictPVEFieldPosition.Add(Position.LCAM, 	new FieldPositionData(new Vector3(-40, 70, -1), "AMC"));
        dictPVEFieldPosition.Add(Position.CAM, 		new FieldPositionData(new Vector3(0, 70, -1), "AMC"));
        dictPVEFieldPosition.Add(Position.RCAM, 	new FieldPositionData(new Vector3(40, 70, -1), "AMC"));
        dictPVEFieldPosition.Add(Position.RAM, 		new FieldPositionData(new Vector3(80, 70, -1), "AMR"));
        dictPVEFieldPosition.Add(Position.LS, 		new FieldPositionData(new Vector3(-40, 105, -1), "ST"));
        dictPVEFieldPosition.Add(Position.ST, 		new FieldPositionData(new Vector3(0, 105, -1), "ST"));
        dictPVEFieldPosition.Add(Position.RS, 		new FieldPositionData(new Vector3(40, 105, -1), "ST"));




        dictSelectPosition.Add(Position.FR, 		new FieldPositionData(new Vector3(0, 0, 0), "FR")); // Field Reserve
        dictSelectPosition.Add(Position.RES, 		new FieldPositionData(new Vector3(0, 0, 0), "RES"));
        dictSelectPosition.Add(Position.SUB1, 		new FieldPositionData(new Vector3(0, 0, 0), "S1"));
        dictSelectPosition.Add(Position.SUB2, 		new FieldPositionData(new Vector3(0, 0, 0), "S2"));
        dictSelectPosition.Add(Position.SUB3, 		new FieldPositionData(new Vector3(0, 0, 0), "S3"));
        dictSelectPosition.Add(Position.SUB4, 		new FieldPositionData(new Vector3(0, 0, 0), "S4"));
        dictSelectPosition.Add(Position.SUB5, 		new FieldPositionData(new Vector3(0, 0, 0), "S5"));
        dictSelectPosition.Add(Position.SUB6, 		new FieldPositionData(new Vector3(0, 0, 0), "S6"));
        dictSelectPosition.Add(Position.SUB7, 		new FieldPositionData(new Vector3(0, 0, 0), "S7"));      
		
		// Selection coordinates are kept as written. In this and every other table, mirror pairs
		// such as LCB and RCB differ only in the sign of x.
		dictSelectPosition.Add(Position.GK, 		new FieldPositionData(new Vector3(0, -110, -1), "GK"));
		dictSelectPosition.Add(Position.LB, 		new FieldPositionData(new Vector3(-95, -65, -1), "DL"));
		dictSelectPosition.Add(Position.LCB, 		new FieldPositionData(new Vector3(-47.5f, -65, -1), "DC"));
		dictSelectPosition.Add(Position.CB, 		new FieldPositionData(new Vector3(0, -65, -1), "DC"));
		dictSelectPosition.Add(Position.RCB, 		new FieldPositionData(new Vector3(47.5f, -65, -1), "DC"));
		dictSelectPosition.Add(Position.RB, 		new FieldPositionData(new Vector3(95, -65, -1), "DR"));
		dictSelectPosition.Add(Position.LDM, 		new FieldPositionData(new Vector3(-95, -20, -1), "DML"));
		dictSelectPosition.Add(Position.LCDM, 		new FieldPositionData(new Vector3(-47.5f, -20, -1), "DMC"));
		dictSelectPosition.Add(Position.CDM, 		new FieldPositionData(new Vector3(0, -20, -1), "DMC"));
		dictSelectPosition.Add(Position.RCDM, 		new FieldPositionData(new Vector3(47.5f, -20, -1), "DMC"));
		dictSelectPosition.Add(Position.RDM, 		new FieldPositionData(new Vector3(95, -20, -1), "DMR"));
		dictSelectPosition.Add(Position.LM, 		new FieldPositionData(new Vector3(-95, 25, -1), "ML"));
		dictSelectPosition.Add(Position.LCM, 		new FieldPositionData(new Vector3(-47.5f, 25, -1), "MC"));
		dictSelectPosition.Add(Position.CM, 		new FieldPositionData(new Vector3(0, 25, -1), "MC"));
		dictSelectPosition.Add(Position.RCM, 		new FieldPositionData(new Vector3(47.5f, 25, -1), "MC"));
		dictSelectPosition.Add(Position.RM, 		new FieldPositionData(new Vector3(95, 25, -1), "MR"));
		dictSelectPosition.Add(Position.LAM, 		new FieldPositionData(new Vector3(-95, 70, -1), "AML"));
		dictSelectPosition.Add(Position.LCAM, 		new FieldPositionData(new Vector3(-47.5f, 70, -1), "AMC"));
		dictSelectPosition.Add(Position.CAM, 		new FieldPositionData(new Vector3(0, 70, -1), "AMC"));
		dictSelectPosition.Add(Position.RCAM, 		new FieldPositionData(new Vector3(47.5f, 70, -1), "AMC"));
		dictSelectPosition.Add(Position.RAM, 		new FieldPositionData(new Vector3(95, 70, -1), "AMR"));
		dictSelectPosition.Add(Position.LS, 		new FieldPositionData(new Vector3(-47.5f, 115, -1), "ST"));
		dictSelectPosition.Add(Position.ST, 		new FieldPositionData(new Vector3(0, 115, -1), "ST"));
		dictSelectPosition.Add(Position.RS, 		new FieldPositionData(new Vector3(47.5f, 115, -1), "ST"));




		//formation tap positions
		dictFormationTapPosition.Add(Position.FR, 		new FieldPositionData(new Vector3(0, 0, 0), "FR")); // Field Reserve
		dictFormationTapPosition.Add(Position.RES, 		new FieldPositionData(new Vector3(0, 0, 0), "RES"));
		dictFormationTapPosition.Add(Position.SUB1, 	new FieldPositionData(new Vector3(0, 0, 0), "S1"));
		dictFormationTapPosition.Add(Position.SUB2, 	new FieldPositionData(new Vector3(0, 0, 0), "S2"));
		dictFormationTapPosition.Add(Position.SUB3, 	new FieldPositionData(new Vector3(0, 0, 0), "S3"));
		dictFormationTapPosition.Add(Position.SUB4, 	new FieldPositionData(new Vector3(0, 0, 0), "S4"));
		dictFormationTapPosition.Add(Position.SUB5, 	new FieldPositionData(new Vector3(0, 0, 0), "S5"));
		dictFormationTapPosition.Add(Position.SUB6, 	new FieldPositionData(new Vector3(0, 0, 0), "S6"));
		dictFormationTapPosition.Add(Position.SUB7, 	new FieldPositionData(new Vector3(0, 0, 0), "S7"));      
		
		// Tap coordinates are the smallest of the four layouts: a column step of 20, against 50 on
		// the recomputed main field.
		dictFormationTapPosition.Add(Position.GK, 		new FieldPositionData(new Vector3(0, -50, -1), "GK"));
		dictFormationTapPosition.Add(Position.LB, 		new FieldPositionData(new Vector3(-40, -30, -1), "DL"));
		dictFormationTapPosition.Add(Position.LCB, 		new FieldPositionData(new Vector3(-20, -30, -1), "DC"));
		dictFormationTapPosition.Add(Position.CB, 		new FieldPositionData(new Vector3(0, -30, -1), "DC"));
		dictFormationTapPosition.Add(Position.RCB, 		new FieldPositionData(new Vector3(20, -30, -1), "DC"));
		dictFormationTapPosition.Add(Position.RB, 		new FieldPositionData(new Vector3(40, -30, -1), "DR"));
		dictFormationTapPosition.Add(Position.LDM, 		new FieldPositionData(new Vector3(-40, -10, -1), "DML"));
		dictFormationTapPosition.Add(Position.LCDM, 		new FieldPositionData(new Vector3(-20, -10, -1), "DMC"));
		dictFormationTapPosition.Add(Position.CDM, 		new FieldPositionData(new Vector3(0, -10, -1), "DMC"));
		dictFormationTapPosition.Add(Position.RCDM, 		new FieldPositionData(new Vector3(20, -10, -1), "DMC"));
		dictFormationTapPosition.Add(Position.RDM, 		new FieldPositionData(new Vector3(40, -10, -1), "DMR"));
		dictFormationTapPosition.Add(Position.LM, 		new FieldPositionData(new Vector3(-40, 10, -1), "ML"));
		dictFormationTapPosition.Add(Position.LCM, 		new FieldPositionData(new Vector3(-20, 10, -1), "MC"));
		dictFormationTapPosition.Add(Position.CM, 		new FieldPositionData(new Vector3(0, 10, -1), "MC"));
		dictFormationTapPosition.Add(Position.RCM, 		new FieldPositionData(new Vector3(20, 10, -1), "MC"));
		dictFormationTapPosition.Add(Position.RM, 		new FieldPositionData(new Vector3(40, 10, -1), "MR"));
		dictFormationTapPosition.Add(Position.LAM, 		new FieldPositionData(new Vector3(-40, 30, -1), "AML"));
		dictFormationTapPosition.Add(Position.LCAM, 		new FieldPositionData(new Vector3(-20, 30, -1), "AMC"));
		dictFormationTapPosition.Add(Position.CAM, 		new FieldPositionData(new Vector3(0, 30, -1), "AMC"));
		dictFormationTapPosition.Add(Position.RCAM, 		new FieldPositionData(new Vector3(20, 30, -1), "AMC"));
		dictFormationTapPosition.Add(Position.RAM, 		new FieldPositionData(new Vector3(40, 30, -1), "AMR"));
		dictFormationTapPosition.Add(Position.LS, 		new FieldPositionData(new Vector3(-20, 50, -1), "ST"));
		dictFormationTapPosition.Add(Position.ST, 		new FieldPositionData(new Vector3(0, 50, -1), "ST"));
		dictFormationTapPosition.Add(Position.RS, 		new FieldPositionData(new Vector3(20, 50, -1), "ST"));

        // Computes one main-field coordinate on a grid whose cells are interval wide and
        // lineInterval tall, with the centre column at x 0. It writes into the existing
        // dictFieldPosition entry rather than adding one.
        Action<Position> iniSubPosition = pos => {
            // 필드 포지션 초기화
            if (pos < Position.GK || pos > Position.RS) {
                // Bench and reserve values fall outside the GK to RS range, so they keep their
                // zero vector.
                return;
            }


            // With left at -2, the five columns run from -2 to 2, which become x -100, -50, 0, 50
            // and 100 after scaling by 50.
            float x = 0f, left = -2f, interval = 50f;
            // Outfield rows land at -1.5, -0.5, 0.5 and 1.5, which become -67.5, -22.5, 22.5 and
            // 67.5 after scaling by 45. front and behind place the goalkeeper and strikers one
            // full row beyond those, at -112.5 and 112.5.
            float y = 0f, front = -2.5f, behind = 2.5f, lineInterval = 45f;
            // z is 0 for every recomputed entry, replacing the -10 given at Add.
            float z = 0f;

            // gk 일때
            if (pos == Position.GK) {
                // The goalkeeper sits on the centre column, at -2.5 * 45 = -112.5.
                x = 0;
                y = front;
            } else if (pos >= Position.LS) {
                // 공격수 일때

                x = (int)pos - (int)Position.ST;
                y = behind;
            } else {
                // Subtracting 1 makes the enum value 1 index 0, so the five-wide grid is filled in
                // enum order from there.
                int index = (int)pos - 1;           // gk 는 제외 index
                // Worked example: enum value 7 gives index 6 and column 6 % 5 = 1, so x = -2 + 1 =
                // -1, which scales to -50.
                x = left + index % 5;
                // The row is index / 5 using integer division, so value 7 gives row 1 and y = -2.5
                // + 2 = -0.5, which scales to -22.5. Values 1 to 5 fill row 0 at -67.5, and each
                // further five values move up 45.
                y = front + ((index / 5) + 1);
            }

            // Assigning through the indexer throws KeyNotFoundException if pos has no entry.
            // Scaling by 50 and 45 turns grid units into field units.
            dictFieldPosition[pos].PositionVec = new Vector3(x * interval, y * lineInterval, z);
        };

        // The loop steps through the enum by integer increment, so every integer from GK to RS
        // must be a key in dictFieldPosition, including any value between them that is not listed
        // above.
        for (Position pos = Position.GK; pos <= Position.RS; pos = (Position) (((int) pos) + 1)) {
            iniSubPosition(pos);
        }
    }

    // 260x300 필드 안에 포지션을 배치해 놨는데
    // 마스킹 되는 부분이 약간 차이가 있어서 그 부분 NGUI 보정
    public static Vector2 NormalizeFieldPos(Vector2 _pos) {
        // 원래는 normalized 해주고 다시 보정해주는게 맞는데
        // 귀찬아서 그냥 한번에(곱하고 나누기 생략 해서) 함
        return new Vector2(_pos.x / orgFieldSize.x, _pos.y / orgFieldSize.y);
    }

    /// <summary>
    /// Returns the short label for a Position from the main table, or string.Empty when it has no
    /// entry there; an unknown value never throws.
    /// </summary>
    public static string PositionName(Position _pos) {
        FieldPositionData fieldPositionData = null;
        return dictFieldPosition.TryGetValue(_pos, out fieldPositionData) ? fieldPositionData.PositionName : string.Empty;
    }
}
