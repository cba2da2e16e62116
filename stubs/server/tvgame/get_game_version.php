// Stand-in for the game's version server: a new version is out (result 1).
{"result":"1","message":"a new version","upgrade_url":"http://ruyougame.example/tvgame/bidaxiao.apk"}