// in the order of buttoncontrol's deathModelNames
public enum CharacterEnum
{
	tanxianjia,
	nvTanxianjia,
	RenZhe,
	Monster,
	kexuejia,
	nanShibing,
	nvshibing
}
