/*
 * Checks the subject records kept by DatabaseManager. The Add helper fills and submits the card
 * sorting or linear movement form. The tests list the subjects into five panels, refuse empty
 * fields and repeated ids, and delete the subject chosen from a row.
 */
using UnityEngine;
using Xunit;

public class SubjectsTests : SceneTest
{
    private void Add(string form, string id, string name)
    {
        // An empty form name picks the card sorting fields and submit command. Any other name is
        // appended to the field names and submits the linear movement form. The age is 30 in every
        // case.
        Do("DatabaseManager.idSubject" + form + " = " + id, "DatabaseManager.nameSubject" + form + " = " + name, "DatabaseManager.ageSubject" + form + " = 30",
            form == "" ? "DatabaseManager.agregarUnUsuarioCardSorting" : "DatabaseManager.agregarUnUsuarioLinearMovement");
    }

    [Fact]
    public void SubjectAddedFromCardSortingFormIsListed()
    {
        Start();
        Do("DatabaseManager.createDB");
        Add("", "7", "Ana");
        Do("DatabaseManager.consultarUsuarios");
        Assert.Contains("Messenger.message: One subject has been saved", Screen);
        Assert.Contains("DatabaseManager.userPrefab#1.itemUno: 7\nDatabaseManager.userPrefab#1.itemDos: Ana", Screen);
    }

    [Fact]
    public void SecondCreateOnlyPrintsTheError()
    {
        Start();
        // The second create only prints the error that the subject table already exists.
        Do("DatabaseManager.createDB", "DatabaseManager.createDB");
        Assert.Contains("table subject already exists", Screen);
    }

    [Fact]
    public void FormsRefuseEmptyFieldsAndExistingIds()
    {
        Start();
        Do("DatabaseManager.createDB", "DatabaseManager.agregarUnUsuarioLinearMovement");
        Assert.Contains("Messenger.message: Please fill all the input text", Screen);
        Add("Linear", "8", "Luis");
        Assert.Contains("DatabaseManager.userPrefabClonerNotify#1.notifyText: A subject has been created!", Screen);
        // The linear form reports through a new numbered clone for each message, while the card
        // sorting form reports the same repeated id through Messenger.
        Add("Linear", "8", "Otro");
        Assert.Contains("DatabaseManager.userPrefabClonerNotify#2.notifyText: Existing subject", Screen);
        Add("", "8", "Otro");
        Assert.Contains("Messenger.message: Existing subject", Screen);
    }

    [Fact]
    public void EachListShowsTheSubjectsAndARowChoosesOneToDelete()
    {
        Start();
        Do("DatabaseManager.createDB");
        Add("", "7", "Ana");
        Add("", "9", "Eva");
        // The two arrays pair by index, so each list command is expected to fill the parent at the
        // same position.
        string[] lists = { "consultarUsuarios", "consultarUsuariosOnRunMenu", "consultarUsuariosOnRunMenuLight", "consultarUsuariosLinear", "consultarUsuariosLinearSaving" };
        string[] parents = { "userParent", "subjectParent", "userParentLight", "userParentLinear", "userParentLinearSaving" };
        for (int i = 0; i < lists.Length; i++)
        {
            Do("DatabaseManager." + lists[i]);
            // The fifth list reuses userPrefabLinear, so its first row is #3 after the fourth
            // list's #1 and #2, which are destroyed when the list refills, as the check on #2
            // shows.
            GameObject row = Player.Find(i < 4 ? "DatabaseManager." + new[] { "userPrefab", "subjectPrefab", "userPrefabLight", "userPrefabLinear" }[i] + "#1" : "DatabaseManager.userPrefabLinear#3");
            Assert.Equal("DatabaseManager." + parents[i], row.transform.parent.gameObject.name);
            Assert.Contains(row.name + ".itemUno: 7\n" + row.name + ".itemDos: Ana", Screen);
        }
        Assert.Contains("DatabaseManager.userPrefabLinear#2 destroyed", Screen);
        // Row #4 is Eva's, so asignarId stores her id 9 in idTomada, and deleteUser removes that
        // subject.
        Do("DatabaseManager.userPrefabLinear#4.asignarId");
        Assert.Equal("9", DatabaseManager.idTomada);
        Do("DatabaseManager.deleteUser");
        // The rebuilt list holds only the remaining subject: userPrefab continues at #3 and no #4
        // appears.
        Assert.Contains("DatabaseManager.userPrefab#3.itemUno: 7", Screen);
        Assert.DoesNotContain("DatabaseManager.userPrefab#4", Screen);
    }
}
