/// <summary>
/// XML/Pet/Pet{id}.xml: one kind of pet.
/// </summary>
public class PetXmlData {

	public PetInfo Data;

	public class PetInfo {
		public string petName;
		public int petImageID;
		// damage at level 1; each level adds as much again
		public int basePower;
		public float attackSpeed;
	}
}
