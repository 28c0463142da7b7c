// The namespace TouchController imports; nothing in src uses a type from it.
namespace UnlockAchievments
{
	public static class UnlockAchievmentsInfo
	{
	}
}
