/*
 * Polybrush option enums, several marked Flags so their values combine with bitwise or, plus two
 * small interfaces for validity and default values.
 */
using System;

namespace Polybrush
{

	[Flags]
	public enum z_BrushMirror {
		None = 0,
		/// <summary>
		/// Mirror axes combine, so X|Z is 5.
		/// </summary>
		X = 1 << 0,
		Y = 1 << 1,
		Z = 1 << 2
	}

	[Flags]
	public enum z_SelectionRenderState {
		None = 0,
		Wireframe = 1 << 0,
		Outline = 1 << 1
	}

	public enum z_ModelSource {
		Imported,
		Asset,
		Scene,
		AdditionalVertexStreams
	}

	[Flags]
	public enum z_MeshChannel {
		/// <summary>
		/// Null and Position are both 0, so Position cannot be tested as a bit; All is 255, which
		/// covers every defined channel bit.
		/// </summary>
		Null 		= 0,
		Position 	= 0,
		Normal 		= 1 << 0,
		Color 		= 1 << 1,
		Tangent 	= 1 << 2,
		UV0 		= 1 << 3,
		UV2 		= 1 << 4,
		UV3 		= 1 << 5,
		UV4 		= 1 << 6,
		All 		= 255
	}

	public enum z_ComponentIndexType {
		Vector,
		Color,
		Index
	}

	/// <summary>
	/// Color and vector names alias the same index, so R and X are both 0 and compare equal.
	/// </summary>
	public enum z_ComponentIndex {
		R = 0,
		X = 0,
		G = 1,
		Y = 1,
		B = 2,
		Z = 2,
		A = 3,
		W = 3
	}

	public enum z_MirrorCoordinateSpace {
		World,
		Camera
	}

	public enum z_PaintMode {
		Brush,
		Fill,
		Flood
	}

	public enum z_PlacementDirection {
		SurfaceNormal,
		Up,
		Down,
		Left,
		Right,
		Forward,
		Backward
	}

	public enum z_Direction {
		BrushNormal,
		VertexNormal,
		Up,
		Right,
		Forward,
	}

	public interface z_IValid {
		bool IsValid { get; }
	}

	public interface z_IHasDefault {
		void SetDefaultValues();
	}

	public enum Culling {
		/// <summary>
		/// This is not a Flags enum: FrontBack is its own value 4, not Back|Front, which would be
		/// 3, so compare by equality.
		/// </summary>
		Back = 1,
		Front = 2,
		FrontBack = 4
	}
}
