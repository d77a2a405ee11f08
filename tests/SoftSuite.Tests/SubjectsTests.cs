using Xunit;

public class SubjectsTests : SceneTest
{
    [Fact]
    public void SubjectAddedFromCardSortingFormIsListed()
    {
        Start();
        Do("DatabaseManager.createDB", "DatabaseManager.idSubject = 7", "DatabaseManager.nameSubject = Ana", "DatabaseManager.ageSubject = 30",
            "DatabaseManager.agregarUnUsuarioCardSorting", "DatabaseManager.consultarUsuarios");
        Assert.Contains("Messenger.message: One subject has been saved", Screen);
        Assert.Contains("DatabaseManager.userPrefab#1.itemUno: 7\nDatabaseManager.userPrefab#1.itemDos: Ana", Screen);
    }
}
