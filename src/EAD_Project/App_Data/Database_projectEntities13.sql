CREATE TABLE Doctors (Doctor_id INTEGER PRIMARY KEY, Name text, Address text, Fees text, Specialty text, Phone_num text, Oppening_time text, Closing_time text, Days text, Gender text, Rating int, City text, Experince text, image text, Education text, Experience text, Created_at datetime, Last_update_at datetime, Is_active text);
CREATE TABLE Areas (Area_id INTEGER PRIMARY KEY, Doctor_id int, Name text, Fees text, days text, logitude float, latitude float, Start_time text, End_time text, Created_at datetime, Last_update_at datetime, Is_active text);
CREATE TABLE Diseases (Disease_id INTEGER PRIMARY KEY, Doctor_id int, Disease_name text, Created_at datetime, Last_update_at datetime, Is_active text);
CREATE TABLE Reviews (Review_id INTEGER PRIMARY KEY, Review1 text, User_id int, Doctor_id int, Coment text, Created_at datetime, Is_active text);
CREATE TABLE Ratings (Id INTEGER PRIMARY KEY, Doctor_id int, Atitude int, Caring int, Concern int, Courteous int, Knowledge int, Punctuality int, Is_active text);
CREATE TABLE Loggings (Id INTEGER PRIMARY KEY, Affected_id int, Table_name text, Operation_code text, Updated_at datetime);
CREATE TABLE Admins (Id INTEGER PRIMARY KEY, Username text, Password text);
INSERT INTO Admins (Username, Password) VALUES ('admin@doctors.local', 'admin');
