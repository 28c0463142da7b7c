/*
 * Lists kinds of offers, with Empty as zero and the default.
 */
using UnityEngine;

public enum ProposalMode 
{
	Empty,
	WatchAds,
	LoteryPlay,
	FacebookConnect,
	FacebookShare,
	TwitterShare,
	Record,
	Rate
}
