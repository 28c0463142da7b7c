/// <summary>
/// Lists hero identities as 52 members numbered 0 to 51 by position, with vanDamm as the default
/// and testHero last.
/// </summary>
public enum heroType { vanDamm, pirate, yokozuna, dragon, ninja, alien, astronaut, rubik, surgeon, elvis, linkoln, ponchik, chicken, smile, bride, burger, cossak, discoDancer, indian, johnyD, nestingBox, pjatnashka, princess, rapper, slender, spartan, WC, Widow, kanabalt, robot, whiteKnight, sexyMan, hourseHead, terminator, devid_hasselkoff, pamela, thor, thorminator, monkey, zombie, unicorn, bananaKong, orange, redBall, slayn, ventureKid, PewDiePie, bruceLee, byteMaster, witch, sibon, testHero }
