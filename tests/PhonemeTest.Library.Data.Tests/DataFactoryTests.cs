/*
 * Exercises DataFactory against a bundled SQL CE database. A minimal subclass maps each row to its
 * id and builds parameters from name, type and value triples. The tests cover insert, filtering by
 * name fragment, fetch, deletion together with dependent sessions, a filter value that fails to
 * convert, and an empty connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Norlebex.PhonemeTest.Library.Data;
using Xunit;

namespace Norlebex.PhonemeTest.Library.Data.Tests
{
    public class DataFactoryTests
    {
        // A factory as PhonemeTest.ApplicationServices's Db*Factory classes write them: rows of one table, read back as their id.
        class Rows : DataFactory<int>
        {
            public Rows(ISqlCeDatabase database, string tableName) : base(database, tableName, "Id") { }
            public override int DataObject(IDataRecord record) { return record.AsInt32("Id"); }
            /// <summary>
            /// Arguments come in triples of name, DbType and value; a count that is not a multiple
            /// of three runs past the array, and a triple given in the wrong order fails the casts.
            /// </summary>
            public List<IDataParameter> Values(params object[] nameTypeValue)
            {
                var parameters = new List<IDataParameter>();
                for (int i = 0; i < nameTypeValue.Length; i += 3) AddParameter(parameters, (string)nameTypeValue[i], (DbType)nameTypeValue[i + 1], nameTypeValue[i + 2]);
                return parameters;
            }
        }

        [Fact]
        public void PatientIsStoredFoundByANameFragmentReadAndDeletedWithItsSessions()
        {
            // Works on a copy under a unique temporary name, so the bundled file stays unchanged
            // and parallel runs do not share a database; finally removes the copy.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Patients.sdf"), file);
            try
            {
                var database = DatabaseFactory.CreateSqlCeDatabase("Data Source=" + file + ";Persist Security Info=False;");
                using (var patients = new Rows(database, "Patient"))
                using (var sessions = new Rows(database, "Session"))
                {
                    Assert.Equal(100, (int)patients.ExecuteScalar("SELECT MAX(SchemaVersion) FROM DBVersion"));
                    int id;
                    // The patient insert is committed before the session row refers to its id.
                    using (var transaction = patients.CreateOwnTransaction())
                    {
                        id = patients.InsertObjectWithAutoId(patients.Values("LastName", DbType.String, "Fernandez", "CreationDate", DbType.DateTime, DateTime.Now));
                        transaction.Commit();
                    }
                    sessions.InsertObjectWithAutoId(sessions.Values("fkPatientId", DbType.Int32, id, "CreationDate", DbType.DateTime, DateTime.Now));

                    // With true, the fragment "nand" finds "Fernandez" by part of the name, while
                    // "Smith" finds nothing.
                    Assert.Equal(new[] { id }, patients.DataList(patients.Values("LastName", DbType.String, "nand"), true));
                    Assert.Empty(patients.DataList(patients.Values("LastName", DbType.String, "Smith"), true));
                    Assert.Equal(id, patients.GetObjectFromId(id));

                    patients.DeleteObject(id);
                    // A missing row reads as 0, the int default, and a session count of 0 shows
                    // that the patient's session was deleted with it.
                    Assert.Equal(0, patients.GetObjectFromId(id));
                    Assert.Equal(0, (int)sessions.ExecuteScalar("SELECT COUNT(*) FROM Session"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFilterValueThatDoesNotConvertFailsInsteadOfListingEveryRow()
        {
            // The bundled file is opened directly here because this test only reads and expects
            // the filter to throw.
            using (var patients = new Rows(DatabaseFactory.CreateSqlCeDatabase("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Patients.sdf") + ";"), "Patient"))
            {
                Assert.Throws<FormatException>(() => patients.DataList(patients.Values("DateOfBirth", DbType.DateTime, "31.12.1970"), true));
            }
        }

        [Fact]
        public void EmptyConnectionStringIsRejected()
        {
            Assert.Throws<ArgumentException>(() => DatabaseFactory.CreateSqlCeDatabase(""));
        }
    }
}
