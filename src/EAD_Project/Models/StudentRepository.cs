/*
 * Adds a student through a new MyClassEntities context. It returns 1 when SaveChanges succeeds and
 * 0 when adding or saving throws; the exception itself is discarded, so callers only see the 0.
 */
using System;
using System.Web;

namespace EAD_Project.Models
{
    public class StudentRepository : IStudentRepository
    {
        public int StudentSave(Student stu)
        {
            int success = 0;
            MyClassEntities connection = new MyClassEntities();
            try
            {
                connection.Students.Add(stu);
                connection.SaveChanges();
                success = 1;
            }
            catch (Exception e)
            {
                success = 0;
            }

            return success;
        }
    }
}
