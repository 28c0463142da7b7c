/// <summary>
/// Gives purchase keys for heroes. Its 52 members line up position by position with heroType, so an
/// integer cast pairs them; for example, 3 (characterdino) maps to heroType dragon and 28
/// (kanabalt) maps to kanabalt. Both enums end with testHero at 51.
/// </summary>
public enum heroPurchaseType { vanDamm, characterpirate, characteryokozuna, characterdino, characterninja, characteralien, characterastronaut, characterkube, characterdoctor, characterelvis, characterlincoln, characterdonut, characterchicken, charactersmile, characterbride, characterburger, charactercossack, characterdiscodancer, characterchieftain, characterjohnnyd, characterbirdhouse, characterpuzzle, characterprincess, charactergangsta, characterslender, characterspartan, characterwcman, characterwidow, kanabalt, characterrobot, characterknight, charactersexyman, characterhorsehead, characterexterminator, characterdavid, characterpamela, characterthor, characterthorminator, charactermonkey, characterzombie, characterunicorn, bananaKong, orange, redBall, slayn, ventureKid, characterinternetcelebrity, characterbruce, byteMaster, characterwitch, sibon, testHero }
