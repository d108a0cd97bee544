CREATE TABLE teachers (teacher_id INTEGER PRIMARY KEY, teacher_name text, dateOfBirth datetime, gender text, education text, teacher_joining_date datetime, teacher_salary int, teacher_contact int, teacher_address text, teacher_email text, userId text);
CREATE TABLE students (student_id text PRIMARY KEY, student_name text, father_name text, dateOfBirth datetime, phone int, gender text, address text, fee int, section text, batch text, admin_id text);
CREATE TABLE Messages (Id INTEGER PRIMARY KEY, sender text, receiver text, date text, messageContent text);
CREATE TABLE Users (userId text PRIMARY KEY, password text, name text, address text, phone text, branch text);
CREATE TABLE Results (Id INTEGER PRIMARY KEY);
