using System;

namespace Commands6G
{
	[Flags]
	//  N.B. if a new WAND type is added it MUST be added as the highest bitvalue only and not before existing defines 

	public enum WandFlags
	{
		eNone = 0,
		eLMF = 1 << 0,
		eMF = 1 << 1,
		eHMF = 1 << 2,
		eWBV2 = 1 << 3,
		eWB2P = 1 << 4,
		eWBV1 = 1 << 5,
	};
}
